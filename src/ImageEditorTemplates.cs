namespace Syncfusion.Blazor.ImageEditor
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;

    /// <summary>
    /// The ImageEditorTemplates to include custom toolbar item or quick access items in the image editor.
    /// </summary>
    public class ImageEditorTemplates : OwningComponentBase
    {
        /// <summary>
        /// Gets or sets the function template to show the custom toolbar item in the image editor component.
        /// </summary>
        [Parameter]
        public RenderFragment ToolbarTemplate { get; set; }

        /// <summary>
        /// Gets or sets the function template to show the quick access items in the image editor component.
        /// </summary>
        [Parameter]
        public RenderFragment QuickAccessToolbarTemplate { get; set; }

        /// <summary>
        /// Cascaded from the enclosing SfImageEditor. It is null outside an editor, which makes
        /// initialization throw.
        /// </summary>
        [CascadingParameter]
        private SfImageEditor Parent { get; set; }

        /// <summary>
        /// Initialize ImageEditorTemplates.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Passes both render fragments to the parent under "ImageEditorTemplates". They are
            // registered once, on first initialization, and later parameter updates are not
            // re-registered here.
            Parent.UpdateChildProperties("ImageEditorTemplates", this);
        }

        /// <summary>
        /// Dispose ImageEditorTemplates.
        /// </summary>
        /// <param name="disposing"> Whether managed resources are being disposed. </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Clears the parent reference after base disposal so the child keeps no path to
                // the editor.
                Parent = null;
            }
        }
    }
}
