namespace Syncfusion.Blazor.ImageEditor
{
    using System;
    using Syncfusion.Blazor.Navigations;
    using System.Text.Json.Serialization;
    using System.Collections.Generic;

    ///<summary>
    /// Represents the event arguments used when a zoom operation in the image editor.
    ///</summary>
    public class ZoomEventArgs
    {
        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets image editor zoom points.
        /// </summary>
        public ImageEditorPoint ZoomPoint { get; set; }

        /// <summary>
        /// Gets or sets the previous zoom factor of the image editor.
        /// </summary>
        public double PreviousZoomFactor { get; set; }

        /// <summary>
        /// Gets or sets the current zoom factor of the image editor.
        /// </summary>
        public double CurrentZoomFactor { get; set; }

        /// <summary>
        /// Gets or sets trigger type for zoom within the image editor.
        /// </summary>
        public ZoomTrigger ZoomTrigger { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a operation done in the image editor.
    /// </summary>
    public class ImageEditorClickEventArgs
    {
        /// <summary>
        /// Gets or sets the click point for the click event related with the image editor.
        /// </summary>
        public ImageEditorPoint Point { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a pan operation done in the image editor.
    /// </summary>
    public class PanEventArgs
    {
        /// <summary>
        /// Gets or sets the start position of the panning within the image editor.
        /// </summary>
        public ImageEditorPoint StartPoint { get; set; }

        /// <summary>
        /// Gets or sets the end position of the panning within the image editor.
        /// </summary>
        public ImageEditorPoint EndPoint { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a crop operation done in the image editor.
    /// </summary>
    public class CropEventArgs
    {
        /// <summary>
        /// Gets or sets the start position of the cropping within the image editor.
        /// </summary>
        public ImageEditorPoint StartPoint { get; set; }

        /// <summary>
        /// Gets or sets the end position of the cropping within the image editor.
        /// </summary>
        public ImageEditorPoint EndPoint { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a rotate operation done in the image editor.
    /// </summary>
    public class RotateEventArgs
    {
        /// <summary>
        /// Gets or sets the current rotation in degrees of the image editor.
        /// </summary>
        public int CurrentDegree { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the previous rotation in degrees of the image editor.
        /// </summary>
        public int PreviousDegree { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a flip operation done in the image editor.
    /// </summary>
    public class FlipEventArgs
    {
        /// <summary>
        /// Gets or sets the previous flip direction of the image editor.
        /// </summary>
        public ImageEditorDirection PreviousDirection { get; set; }

        /// <summary>
        /// Gets or sets the current flip direction of the image editor.
        /// </summary>
        public ImageEditorDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a file opened in the image editor.
    /// </summary>
    public class FileOpenEventArgs
    {
        /// <summary>
        /// Gets or sets the file name of the opened image file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the type of the opened image file
        /// </summary>
        public ImageEditorFileType? FileType { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a image editor content saved.
    /// </summary>
    public class SaveEventArgs
    {
        /// <summary>
        /// Gets or sets the file name of the saved image file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the type of the saved image file
        /// </summary>
        public ImageEditorFileType FileType { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a toolbar updated in the image editor.
    /// </summary>
    public class ToolbarEventArgs
    {
        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the type of the toolbar within the image editor.
        /// </summary>
        public ShapeType ToolbarType { get; set; }

        /// <summary>
        /// Gets or sets the list of toolbar item.
        /// </summary>
        public List<ImageEditorToolbarItemModel> ToolbarItems { get; set; }

        /// <summary>
        /// Gets the toolbar items which is to be rendered in the list of toolbar item collection.
        /// </summary>
        public ImageEditorToolbarItemModel Item { get; set; }

        /// <summary>
        /// Gets or sets the id of the device menu item that was selected.
        /// </summary>
        public string ToolBarItem { get; set; }

        /// <summary>
        /// Gets or sets the pointer event of that selection.
        /// </summary>
        public Microsoft.AspNetCore.Components.Web.MouseEventArgs Event { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when a quick access toolbar operation performed in the image editor.
    /// </summary>
    public class QuickAccessToolbarEventArgs
    {
        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the shape settings of the image editor.
        /// </summary>
        public ShapeType Shape { get; set; }

        /// <summary>
        /// Gets or sets the list of toolbar item.
        /// </summary>
        public List<ImageEditorToolbarItemModel> ToolbarItems { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when image filter selection is changing in the image editor.
    /// </summary>
    public class ImageFilterEventArgs
    {
        /// <summary>
        /// Gets or sets the options of the selecting filter.
        /// </summary>
        public ImageFilterOption Filter { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when finetune value is changing in the image editor.
    /// </summary>
    public class FinetuneEventArgs
    {
        /// <summary>
        /// Gets or sets the options of the finetune value.
        /// </summary>
        public ImageFinetuneOption Finetune { get; set; }

        /// <summary>
        /// Gets or sets the value of the finetune.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when shape change operation is performed in the image editor.
    /// </summary>
    public class ShapeChangeEventArgs
    {
        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the action of the shape changing event
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the shape settings of the image editor.
        /// </summary>
        public ShapeSettings PreviousShapeSettings { get; set; }

        /// <summary>
        /// Gets or sets the shape settings of the image editor.
        /// </summary>
        public ShapeSettings CurrentShapeSettings { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when crop selection operation is performed in the image editor.
    /// </summary>
    public class SelectionChangeEventArgs
    {
        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the action of the selection changing
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the selection settings of the image editor.
        /// </summary>
        public CropSelectionSettings CurrentSelectionSettings { get; set; }

        /// <summary>
        /// Gets or sets the selection settings of the image editor.
        /// </summary>
        public CropSelectionSettings PreviousSelectionSettings { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when resizing the image in the ImageEditor.
    /// </summary>
    public class ImageResizeEventArgs
    {
        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        ///  Gets or sets the previous width of the image in the ImageEditor.
        /// </summary>
        public int PreviousWidth { get; set; }

        /// <summary>
        /// Gets or sets the previous height of the image in the ImageEditor.
        /// </summary>
        public int PreviousHeight { get; set; }

        /// <summary>
        /// Gets or sets the current width of the image in the ImageEditor.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the current height of the image in the ImageEditor.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the aspect ratio is maintained within the image editor.
        /// </summary>
        public bool IsAspectRatio { get; set; }
    }

    /// <summary>
    /// Represents the event arguments used when frame change operation is performed in the image editor.
    /// </summary>
    public class FrameChangeEventArgs
    {
        /// <summary>
        /// Gets or sets a boolean value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the frame settings of the image editor.
        /// </summary>
        public ImageFrameSettings PreviousFrameSetting { get; set; }

        /// <summary>
        /// Gets or sets the frame settings of the image editor.
        /// </summary>
        public ImageFrameSettings CurrentFrameSetting { get; set; }
    }
}
