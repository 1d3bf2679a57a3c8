namespace Syncfusion.Blazor.ImageEditor
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;

    /// <summary>
    /// A child tag that allows you to finetune to the image editor component.
    /// </summary>
    public class ImageEditorFinetuneSettings : OwningComponentBase
    {
        /// <summary>
        /// Gets or sets values of the brightness of the image.
        /// </summary>
        [Parameter]
        public ImageFinetuneValue Brightness { get; set; }

        /// <summary>
        /// Gets or sets values of the contrast of the image.
        /// </summary>
        [Parameter]
        public ImageFinetuneValue Contrast { get; set; }

        /// <summary>
        /// Gets or sets values of the hue of the image.
        /// </summary>
        [Parameter]
        public ImageFinetuneValue Hue { get; set; }

        /// <summary>
        /// Gets or sets values of the saturation of the image.
        /// </summary>
        [Parameter]
        public ImageFinetuneValue Saturation { get; set; }

        /// <summary>
        /// Gets or sets values of the exposure of the image.
        /// </summary>
        [Parameter]
        public ImageFinetuneValue Exposure { get; set; }

        /// <summary>
        /// Gets or sets values of the opacity of the image.
        /// </summary>
        [Parameter]
        public ImageFinetuneValue Opacity { get; set; }

        /// <summary>
        /// Gets or sets values of the blur of the image.
        /// </summary>
        [Parameter]
        public ImageFinetuneValue Blur { get; set; }

        /// <summary>
        /// Cascaded from the enclosing SfImageEditor. Without an enclosing editor this is null, and
        /// initialization fails when it calls UpdateChildProperties.
        /// </summary>
        [CascadingParameter]
        private SfImageEditor Parent { get; set; }

        /// <summary>
        /// Initialize ImageEditorFinetuneSettings.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Hands this instance to the parent under the key "FinetuneSettings". The key must
            // match the one the parent looks up. Values are passed once, at initialization, so
            // later parameter changes are not re-sent from here.
            Parent.UpdateChildProperties("FinetuneSettings", this);
        }

        /// <summary>
        /// Dispose ImageEditorFinetuneSettings.
        /// </summary>
        /// <param name="disposing"> Whether managed resources are being disposed. </param> 
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Clears the parent reference after base disposal so the disposed child holds no
                // link back to the editor.
                Parent = null;
            }
        }
    }
}
