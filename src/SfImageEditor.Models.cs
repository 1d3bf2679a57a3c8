using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.SplitButtons;
using Syncfusion.Blazor.ImageEditor.Internal;
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Event = Microsoft.AspNetCore.Components.EventCallback;

namespace Syncfusion.Blazor.ImageEditor
{
    /// <summary>
    /// An image editor component is used to crop, rotate, flip, resize and zoom the images with touch interaction and
    /// keyboard navigation. It allows you to draw the arrow, rectangle, path, and ellipse directly on the image.It also has
    /// the undo and redo actions to rollback the edited action. It also supports to export the edited image to svg and all raster
    /// formats like jpg and png. It can able to bound your own css styles with the editor elements.
    /// </summary>
    public partial class SfImageEditor : SfBaseComponent
    {
        /// <summary>
        /// <para> Asynchronously invokes the zooming event and returns the zooming event value.</para>
        /// </summary>
        private async Task<ZoomEventArgs> OnZoom(string action, ZoomEventArgs args)
        {
            // The zooming callback runs only when delegates exist, a handler is attached and the
            // action name is exactly "OnZoom"; any other action string skips it.
            if (Delegates != null && Delegates.Zooming.HasDelegate && action == "OnZoom")
            {
                await Delegates.Zooming.InvokeAsync(args);
            }
            // The same args instance is returned whether or not a handler ran, so any changes a
            // handler made to it reach the caller.
            return args;
        }
    }

    /// <summary>
    /// Defines the items of toolbar in ImageEditor.
    /// </summary>
    public class ImageEditorToolbarItemModel : ItemModel
    {
        /// <summary>
        /// Specifies the name of the default toolbar item that will be defined in the toolbar.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Holds the minimum, maximum and starting value for one fine-tune slider; nothing here checks
    /// that the default lies between the bounds.
    /// </summary>
    public class ImageFinetuneValue
    {
        public int Min { get; set; }

        public int Max { get; set; }

        public int DefaultValue { get; set; }
    }

    /// <summary>
    /// X and Y are nullable so a dimension can carry only a size; Width and Height are always
    /// present.
    /// </summary>
    public class ImageDimension
    {
        public double? X { get; set; }

        public double? Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    public class ImageEditorPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
    /// <summary>
    /// Shape description exchanged with the editor; string and array members default to empty
    /// rather than null, so readers can use them without a null check.
    /// </summary>
    public class ShapeSettings
    {
        public string ID { get; set; }

        public ShapeType Type { get; set; }

        public double StartX { get; set; }

        public double StartY { get; set; }

        /// <summary>
        /// Nullable because not every shape type uses a width and height.
        /// </summary>
        public double? Width { get; set; }

        public double? Height { get; set; }

        public string StrokeColor { get; set; } = "";

        public string FillColor { get; set; } = "";

        public int? StrokeWidth { get; set; }

        public double? Radius { get; set; }

        public double? Length { get; set; }

        public string Text { get; set; } = "";

        public double? FontSize { get; set; }

        public string[] FontStyle { get; set; } = new string[] {};

        public string Color { get; set; } = "";

        /// <summary>
        /// Point list for shapes drawn as a series of points; empty for the others.
        /// </summary>
        public ImageEditorPoint[] Points { get; set; } = new ImageEditorPoint[] {};

        public string ImageData { get; set; } = "";
    }

    /// <summary>
    /// Type is a plain string here rather than an enum, so its accepted values are not checked by
    /// this class.
    /// </summary>
    public class CropSelectionSettings
    {
        public string Type { get; set; }

        public double StartX { get; set; }

        public double StartY { get; set; }

        public double? Width { get; set; }

        public double? Height { get; set; }
    }

    /// <summary>
    /// Color defaults to "#fff" and the line style to Solid, so a frame built without them still
    /// has both set.
    /// </summary>
    public class ImageFrameSettings
    {
        public FrameType Type { get; set; }

        public int Size { get; set; }

        public string Color { get; set; } = "#fff";

        public string GradientColor { get; set; } = "";

        public FrameLineStyle? FrameLineStyle { get; set; } = Syncfusion.Blazor.ImageEditor.FrameLineStyle.Solid;

        public int? Inset { get; set; }

        public int? Offset { get; set; }

        public int? BorderRadius { get; set; }

        public int? LineCount { get; set; }
    }
}
