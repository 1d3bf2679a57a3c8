namespace Syncfusion.Blazor.ImageEditor
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
  
    /// <summary>
    /// A child tag that allows you to zoom settings to the image editor component.
    /// </summary>
    public class ImageEditorZoomSettings : OwningComponentBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether the zoom trigger within the image editor.
        /// </summary>
        [Parameter]
        public ZoomTrigger ZoomTrigger { get; set; } = ZoomTrigger.Toolbar;

        /// <summary>
        /// Gets or sets the zoom point within the image editor.
        /// </summary>
        [Parameter]
        public ImageEditorPoint ZoomPoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the minimum zoom factor of the image editor.
        /// It requires positive values.
        /// </summary>
        [Parameter]
        public double MinZoomFactor { get; set; } = 1D;

        /// <summary>
        /// Gets or sets a value indicating whether the maximum zoom factor of the image editor.
        /// It requires positive values.
        /// </summary>
        [Parameter]
        public double MaxZoomFactor { get; set; } = 10D;

        /// <summary>
        /// Gets or sets a value indicating whether the zoom factor of the image editor.
        /// It requires positive values.
        /// </summary>
        [Parameter]
        public double ZoomFactor { get; set; } = 1D;

        /// <summary>
        /// Cascaded from the enclosing SfImageEditor. Placing this tag outside an editor leaves it
        /// null and breaks initialization.
        /// </summary>
        [CascadingParameter]
        private SfImageEditor Parent { get; set; }

        /// <summary>
        /// Initialize ImageEditorZoomSettings.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Registers under "ZoomSettings". No check here keeps MinZoomFactor at or below
            // ZoomFactor and ZoomFactor at or below MaxZoomFactor; the defaults of 1, 1 and 10
            // satisfy that. Values are sent only once, at initialization.
            Parent.UpdateChildProperties("ZoomSettings", this);
        }

        /// <summary>
        /// Dispose ImageEditorZoomSettings.
        /// </summary>
        /// <param name="disposing"> Whether managed resources are being disposed. </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Drops the editor reference after base disposal.
                Parent = null;
            }
        }
    }
}
