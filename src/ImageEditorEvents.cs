using System;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using Syncfusion.Blazor.Navigations;

namespace Syncfusion.Blazor.ImageEditor
{
    ///<summary>
    /// Child interface of ImageEditor to add events directly using the event tags.
    ///</summary> 
    public class ImageEditorEvents : OwningComponentBase
    {
        /// <summary>
        /// Supplied by the enclosing SfImageEditor as a cascading value. The tag must be placed
        /// inside the editor, otherwise this stays null and initialization throws when it assigns
        /// to Parent.
        /// </summary>
        [CascadingParameter] private SfImageEditor Parent { get; set; }

        /// <summary>
        /// Triggers when the image editor component is created successfully.
        /// </summary>
        [Parameter] public EventCallback<System.EventArgs> Created { get; set; }

        /// <summary>
        /// Triggers when the image editor component is destroyed successfully.
        /// </summary>
        [Parameter] public EventCallback<object> Destroyed { get; set; }

        /// <summary>
        /// Triggers when the image editor is clicked.
        /// </summary>
        [Parameter] public EventCallback<ImageEditorClickEventArgs> Clicked { get; set; }

        /// <summary>
        /// Triggers when performs zooming.
        /// </summary>
        [Parameter] public EventCallback<ZoomEventArgs> Zooming { get; set; }

        /// <summary>
        /// Triggers when started to panning.
        /// </summary>
        [Parameter] public EventCallback<PanEventArgs> OnPanStart { get; set; }

        /// <summary>
        /// Triggers after completed the panning process.
        /// </summary>
        [Parameter] public EventCallback<PanEventArgs> OnPanEnd { get; set; }

        /// <summary>
        /// Triggers when performs crop action.
        /// </summary>
        [Parameter] public EventCallback<CropEventArgs> Cropping { get; set; }

        /// <summary>
        /// Triggers when performs rotate action.
        /// </summary>
        [Parameter] public EventCallback<RotateEventArgs> Rotating { get; set; }

        /// <summary>
        /// Triggers when performs flip action.
        /// </summary>
        [Parameter] public EventCallback<FlipEventArgs> Flipping { get; set; }

        /// <summary>
        /// Triggers when the shape changing action is done in the image editor.
        /// </summary>
        [Parameter] public EventCallback<ShapeChangeEventArgs> ShapeChanging { get; set; }

        /// <summary>
        /// Triggers when the shape resizing is started over the image editor.
        /// </summary>
        [Parameter] public EventCallback<ShapeChangeEventArgs> OnShapeResizeStart { get; set; }

        /// <summary>
        /// Triggers after the shape resizing is completed in the image editor.
        /// </summary>
        [Parameter] public EventCallback<ShapeChangeEventArgs> OnShapeResizeEnd { get; set; }

        /// <summary>
        /// Triggers when the shape dragging is started over the image editor.
        /// </summary>
        [Parameter] public EventCallback<ShapeChangeEventArgs> OnShapeDragStart { get; set; }

        /// <summary>
        /// Triggers after the shape dragging is completed in the image editor.
        /// </summary>
        [Parameter] public EventCallback<ShapeChangeEventArgs> OnShapeDragEnd { get; set; }

        /// <summary>
        /// Triggers when the selection resizing is started over the image editor.
        /// </summary>
        [Parameter] public EventCallback<SelectionChangeEventArgs> OnSelectionResizeStart { get; set; }

        /// <summary>
        /// Triggers after the selection resizing is completed over the image editor.
        /// </summary>
        [Parameter] public EventCallback<SelectionChangeEventArgs> OnSelectionResizeEnd { get; set; }

        /// <summary>
        /// Triggers when the file to be opens in the image editor.
        /// </summary>
        [Parameter] public EventCallback<FileOpenEventArgs> FileOpened { get; set; }

        /// <summary>
        /// Triggers when the current image editor as to be saved.
        /// </summary>
        [Parameter] public EventCallback<SaveEventArgs> Saving { get; set; }

        /// <summary>
        /// Triggers when the image editor toolbar has been created successfully. 
        /// </summary>
        [Parameter] public EventCallback<object> ToolbarCreated { get; set; }

        /// <summary>
        /// Triggers when the toolbar in the image editor as to be displayed.
        /// </summary>
        [Parameter] public EventCallback<ToolbarEventArgs> ToolbarUpdating { get; set; }

        /// <summary>
        /// Triggers when the toolbar item is clicked in the image editor.
        /// </summary>
        [Parameter] public EventCallback<ClickEventArgs> ToolbarItemClicked { get; set; }

        /// <summary>
        /// Triggers when the image editor effect filter options are clicked.
        /// </summary>
        [Parameter] public EventCallback<ImageFilterEventArgs> ImageFiltering { get; set; }

        /// <summary>
        /// Triggers when the image editor finetune value are changed.
        /// </summary>
        [Parameter] public EventCallback<FinetuneEventArgs> FinetuneValueChanging { get; set; }

        /// <summary>
        /// Triggers when the image editor quick access toolbar has been opens.
        /// </summary>
        [Parameter] public EventCallback<QuickAccessToolbarEventArgs> QuickAccessToolbarOpening { get; set; }

        /// <summary>
        /// Triggers when the quick access toolbar item is clicked in the image editor.
        /// </summary>
        [Parameter] public EventCallback<ClickEventArgs> QuickAccessToolbarClicked { get; set; }

        /// <summary>
        /// Triggers when the image has been resized in the image editor.
        /// </summary>
        [Parameter] public EventCallback<ImageResizeEventArgs> ImageResizing { get; set; }

        /// <summary>
        /// Triggers when the frame has been changed in the image editor.
        /// </summary>
        [Parameter] public EventCallback<FrameChangeEventArgs> FrameChanging { get; set; }

        /// <summary>
        /// Triggers when the shape changed action is done in the image editor.
        /// </summary>
        [Parameter] public EventCallback<ShapeChangeEventArgs> ShapeChanged { get; set; }

        /// <summary>
        /// Initialize image editor events
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The base initialization runs first so the component is fully set up before it
            // registers itself with the parent.
            await base.OnInitializedAsync();
            // Registers this whole component as the parent's set of event callbacks. Only one
            // instance is held, so a second events tag in the same editor replaces the first one's
            // callbacks.
            Parent.Delegates = this;
        }

        /// <summary>
        /// Dispose ImageEditorEvents.
        /// </summary>
        /// <param name="disposing"> Whether managed resources are being disposed. </param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before the parent link is cleared, so any services it
            // owns are released while this component is still whole.
            base.Dispose(disposing);
            if (disposing)
            {
                // Drops the link to the parent so a disposed child keeps no reference to the
                // editor. The parent's Delegates property still points at this instance; nothing
                // here resets it.
                Parent = null;
            }
        }
    }
}
