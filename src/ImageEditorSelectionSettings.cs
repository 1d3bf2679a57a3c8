namespace Syncfusion.Blazor.ImageEditor
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;

    /// <summary>
    /// A child tag that allows you to selection settings to the image editor component.
    /// </summary>
    public class ImageEditorSelectionSettings : OwningComponentBase
    {
        /// <summary>
        /// Gets or sets the stroke color of the selection for the image editor.
        /// </summary>
        [Parameter]
        public string StrokeColor { get; set; }

        /// <summary>
        /// Gets or sets the fill color of the selection for the image editor.
        /// </summary>
        [Parameter]
        public string FillColor { get; set; }

        /// <summary>  
        /// Gets or sets a value indicating whether to show the circle or not.  
        /// </summary>  
        [Parameter]
        public bool ShowCircle { get; set; } = true;

        /// <summary>
        /// Cascaded from the enclosing SfImageEditor. The tag has to sit inside the editor, or the
        /// call during initialization dereferences null.
        /// </summary>
        [CascadingParameter]
        private SfImageEditor Parent { get; set; }

        /// <summary>
        /// Initialize ImageEditorSelectionSettings.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Registers under "SelectionSettings", which must match the parent's key. This runs
            // only on first initialization, so colour or ShowCircle changes made afterwards are
            // not pushed by this method.
            Parent.UpdateChildProperties("SelectionSettings", this);
        }

        /// <summary>
        /// Dispose ImageEditorSelectionSettings.
        /// </summary>
        /// <param name="disposing"> Whether managed resources are being disposed. </param> 
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Releases the link to the editor once base disposal is done.
                Parent = null;
            }
        }
    }
}
