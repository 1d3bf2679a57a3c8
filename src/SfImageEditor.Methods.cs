#nullable enable
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Syncfusion.Blazor.ImageEditor
{
    /// <summary>
    /// The `SfImageEditor` component is used to preview, edit and annotate images
    /// </summary>
    public partial class SfImageEditor : SfBaseComponent
    {
        /// <summary>
        /// Clears the current marquee selection.
        /// </summary>
        /// <returns>The clearSelection method returns the void.</returns>
        public async Task ClearSelectionAsync()
        {
            // dataId identifies this component instance to the script, so each editor on the page
            // acts only on its own canvas.
            await InvokeMethod("sfBlazor.ImageEditor.clearSelection", dataId);
        }

        /// <summary>
        /// Crops the image in the current marquee selection.
        /// </summary>
        /// <returns>The crop method returns the Promise<boolean>.</returns>
        public async Task<bool> CropAsync()
        {
            // Calls that read a result back pass isActionRequired: false, while calls with no
            // result use the overload without it. New result-returning methods should follow the
            // same pattern.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.crop", isActionRequired: false, dataId);
        }

        /// <summary>
        /// Flips the image in the specified direction.
        /// </summary>
        /// <param name="direction">Specifies the image flip direction.</param>
        /// <returns>The flip method returns the void.</returns>
        public async Task FlipAsync(ImageEditorDirection direction)
        {
            await InvokeMethod("sfBlazor.ImageEditor.flip", dataId, direction);
        }

        /// <summary>
        /// Returns image data as string.
        /// </summary>
        /// <returns>The getImageData method returns the Promise<Object></returns>
        public async Task<object> GetImageDataAsync()
        {
            // The script returns a data URL such as "data:image/png;base64,QUJD", and only the
            // part after the first comma is the Base64 payload. A string with no comma makes index
            // 1 throw IndexOutOfRangeException.
            var base64 = (await InvokeMethod<string>("sfBlazor.ImageEditor.getImageDataUrl", isActionRequired: false, dataId)).Split(',')[1];
            // Every 4 Base64 characters decode to 3 bytes, so "QUJD" yields a 3-byte array. The
            // result is a byte[] returned as object. A malformed payload throws FormatException
            // here.
            return Convert.FromBase64String(base64);
        }

        /// <summary>
        /// Returns the image data url of current rendered image.
        /// </summary>
        /// <returns>The getImageDataUrl method returns the Promise<String></returns>
        public async Task<string> GetImageDataUrlAsync()
        {
            // Returns the full data URL including its "data:...;base64," prefix, unlike
            // GetImageDataAsync, which strips it and decodes the bytes.
            return await InvokeMethod<string>("sfBlazor.ImageEditor.getImageDataUrl", isActionRequired: false, dataId);
        }

        /// <summary>
        /// Loads an image for edit or annotate.
        /// </summary>
        /// <param name="data">Specifies the Base64 image data.</param>
        /// <returns>The open method returns the void.</returns>
        public async Task OpenAsync(object data)
        {
            await InvokeMethod("sfBlazor.ImageEditor.open", dataId, data);
        }

        /// <summary>
        /// Resets all the operations performed over the image.
        /// </summary>
        /// <returns>The reset method returns the void.</returns>
        public async Task ResetAsync()
        {
            await InvokeMethod("sfBlazor.ImageEditor.reset", dataId);
        }

        /// <summary>
        /// Rotates the image with the specified angle.
        /// </summary>
        /// <param name="degree">Specifies a positive integer value that represents the image rotation angle. The degree value shown here means the angle to rotate rightward (clockwise). The degree value can vary from 0 to 3.</param>
        /// <returns>The rotate method returns the Promise<Boolean></returns>
        public async Task<bool> RotateAsync(int degree)
        {
            // The degree is forwarded unchanged, with no range check on this side, so the script
            // alone decides how values outside the documented range are handled.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.rotate", isActionRequired: false, dataId, degree);
        }

        /// <summary>
        /// Generates image as a Blob object.
        /// </summary>
        /// <param name="fileName">Sets the file name for saving the image.</param>
        /// <param name="fileType">Specifies the image file type.</param>
        /// <returns>The save method returns the void.</returns>
        public async Task ExportAsync(string fileName = "", ImageEditorFileType fileType = ImageEditorFileType.PNG)
        {
            // The script reads arguments by position, so fileType goes before fileName even though
            // the C# signature lists them the other way round. Keep this order if either signature
            // changes.
            await InvokeMethod("sfBlazor.ImageEditor.save", dataId, fileType, fileName);
        }

        /// <summary>
        /// Set the selection in the loaded image. It can be selected from x and y axis and also specify the height and width of a rectangle consisting the selection.
        /// </summary>
        /// <param name="type">Specifies the selection type.</param>
        /// <param name="startX">Specifies the start x-axis point.</param>
        /// <param name="startY">Specifies the start y-axis point.</param>
        /// <param name="width">Specifies the width in image selection.</param>
        /// <param name="height">Specifies the height in image selection.</param>
        /// <returns>The select method returns the void.</returns>
        public async Task SelectAsync(string type, double? startX = null, double? startY = null, double? width = null, double? height = null)
        {
            // The literal false is a positional argument placed between type and startX. Removing
            // it would shift every coordinate by one slot. Null coordinates are sent as null
            // rather than replaced here.
            await InvokeMethod("sfBlazor.ImageEditor.select", dataId, type, false, startX, startY, width, height);
        }

        /// <summary>
        /// Enable the markerclick/pencil tool or freehand draw to draw over an image. The brush color, brush width, path, and annotation selection settings can be customized.
        /// </summary>
        /// <param name="value">Specifies the whether the drawing is enabled or not.</param>
        /// <returns>The freehandDraw method returns the void.</returns>
        public async Task EnableFreehandDrawAsync(bool? value = true)
        {
            // This calls the same script function as DisableFreehandDrawAsync, so only the value
            // decides whether drawing is enabled. The value is nullable, and a caller passing null
            // sends null rather than true.
            await InvokeMethod("sfBlazor.ImageEditor.freehandDraw", dataId, value);
        }

        /// <summary>
        /// Disable the markerclick/pencil tool or freehand draw to draw over an image. The brush color, brush width, path, and annotation selection settings can be customized.
        /// </summary>
        /// <param name="value">Specifies the whether the drawing is enabled or not.</param>
        /// <returns>The freehandDraw method returns the void.</returns>
        public async Task DisableFreehandDrawAsync(bool? value = false)
        {
            // Shares the script function with EnableFreehandDrawAsync, and only the default of
            // false differs. An explicit true passed here enables drawing.
            await InvokeMethod("sfBlazor.ImageEditor.freehandDraw", dataId, value);
        }

        /// <summary>
        /// Zooms into the image and zooms to the point specified.
        /// </summary>
        /// <param name="zoomFactor">Specifies the zoom factor to be applied to the current image.</param>
        /// <param name="zoomPoint">Specifies the point to which the image has to be zoomed.</param>
        /// <returns>The zoom method returns the void</returns>
        public async Task ZoomAsync(double zoomFactor, ImageEditorPoint? zoomPoint = null)
        {
            // A null zoomPoint is forwarded as null, so the script chooses the zoom point when
            // none is given.
            await InvokeMethod("sfBlazor.ImageEditor.zoom", dataId, zoomFactor, zoomPoint);
        }

        /// <summary>
        /// Draws an ellipse in the specified position.
        /// </summary>
        /// <param name="x">Specifies the x position to draw the ellipse.</param>
        /// <param name="y">Specifies the y position to draw the ellipse.</param>
        /// <param name="radiusX">Specifies the radius for x-axis.</param>
        /// <param name="radiusY">Specifies the radius for y-axis.</param>
        /// <param name="strokeWidth">Specifies the stroke width to draw the ellipse.</param>
        /// <param name="strokeColor">Specifies the stroke color to draw the ellipse.</param>
        /// <param name="fillColor">Specifies the fill color to draw the ellipse.</param>
        /// <returns>The drawEllipse method returns the Promise<Boolean></returns>
        public async Task<bool> DrawEllipseAsync(double? x = null, double? y = null, double? radiusX = null, double? radiusY = null, double? strokeWidth = null, string strokeColor = "", string fillColor = "")
        {
            // Empty strokeColor and fillColor strings are sent as they are, so any default colour
            // is decided on the script side.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawEllipse", isActionRequired: false, dataId, x, y, radiusX, radiusY, strokeWidth, strokeColor, fillColor);
        }

        /// <summary>
        /// Draws an arrow in the specified position.
        /// </summary>
        /// <param name="startX">Specifies the start x position to draw the arrow.</param>
        /// <param name="startY">Specifies the start y position to draw the arrow.</param>
        /// <param name="endX">Specifies the end x position to draw the arrow.</param>
        /// <param name="endY">Specifies the end y position to draw the arrow.</param>
        /// <param name="strokeWidth">Specifies the stroke width to draw the arrow.</param>
        /// <param name="strokeColor">Specifies the stroke color to draw the arrow.</param>
        /// <param name="arrowStart">Specifies the arrow head type of the arrow start.</param>
        /// <param name="arrowEnd">Specifies the arrow head type of the arrow end.</param>
        /// <returns>The drawArrow method returns the Promise<Boolean></returns>
        public async Task<bool> DrawArrowAsync(double? startX = null, double? startY = null, double? endX = null, double? endY = null, double? strokeWidth = null, string strokeColor = "", ImageEditorArrowHeadType arrowStart = ImageEditorArrowHeadType.None, ImageEditorArrowHeadType arrowEnd = ImageEditorArrowHeadType.SolidArrow)
        {
            // The arrow heads default to None at the start and SolidArrow at the end, so the head
            // is drawn at the end point unless the caller passes otherwise.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawArrow", isActionRequired: false, dataId, startX, startY, endX, endY, strokeWidth, strokeColor, arrowStart, arrowEnd);
        }

        /// <summary>
        /// Draws a path in the specified points.
        /// </summary>
        /// <param name="points">Specifies the points collection to draw a path.</param>
        /// <param name="strokeWidth">Specifies the stroke width to draw the path.</param>
        /// <param name="strokeColor">Specifies the stroke color to draw the path.</param>
        /// <returns>The drawPath method returns the Promise<Boolean></returns>
        public async Task<bool> DrawPathAsync(ImageEditorPoint[] points, double? strokeWidth = null, string strokeColor = "")
        {
            // The points array is sent in caller order, which the script uses as the drawing order
            // of the path.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawPath", isActionRequired: false, dataId, points, strokeWidth, strokeColor);
        }

        /// <summary>
        /// Draws a line in the specified position.
        /// </summary>
        /// <param name="startX">Specifies the start x position to draw the line.</param>
        /// <param name="startY">Specifies the start y position to draw the line.</param>
        /// <param name="endX">Specifies the end x position to draw the line.</param>
        /// <param name="endY">Specifies the end y position to draw the line.</param>
        /// <param name="strokeWidth">Specifies the stroke width to draw the line.</param>
        /// <param name="strokeColor">Specifies the stroke color to draw the line.</param>
        /// <returns>The drawLine method returns the Promise<Boolean></returns>
        public async Task<bool> DrawLineAsync(double? startX = null, double? startY = null, double? endX = null, double? endY = null, double? strokeWidth = null, string strokeColor = "")
        {
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawLine", isActionRequired: false, dataId, startX, startY, endX, endY, strokeWidth, strokeColor);
        }

        /// <summary>
        /// Draws a rectangle in the specified position.
        /// </summary>
        /// <param name="x">Specifies the x position to draw the rectangle.</param>
        /// <param name="y">Specifies the y position to draw the rectangle.</param>
        /// <param name="width">Specifies the width of the rectangle.</param>
        /// <param name="height">Specifies the height of the rectangle.</param>
        /// <param name="strokeWidth">Specifies the stroke width to draw the rectangle.</param>
        /// <param name="strokeColor">Specifies the stroke color to draw the rectangle.</param>
        /// <param name="fillColor">Specifies the fill color to draw the rectangle.</param>
        /// <returns>The drawRectangle method returns the Promise<Boolean></returns>
        public async Task<bool> DrawRectangleAsync(double? x = null, double? y = null, int? width = null, int? height = null, int? strokeWidth = null, string strokeColor = "", string fillColor = "")
        {
            // Width, height and stroke width are ints here, while ellipse, line and arrow take
            // doubles. Fractional sizes cannot be passed for rectangles.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawRectangle", isActionRequired: false, dataId, x, y, width, height, strokeWidth, strokeColor, fillColor);
        }

        /// <summary>
        /// Draws a text in the specified position.
        /// </summary>
        /// <param name="x">Specifies the x position to draw the text.</param>
        /// <param name="y">Specifies the y position to draw the text.</param>
        /// <param name="text">Specifies the text value.</param>
        /// <param name="fontFamily">Specifies the font family value.</param>
        /// <param name="fontSize">Specifies the font size value to draw the text.</param>
        /// <param name="bold">Sets whether the text style should be bold.</param>
        /// <param name="italic">Sets whether the text style should be italic.</param>
        /// <param name="color">Specifies the color value to draw the text.</param>
        /// <returns>The drawText method returns the Promise<Boolean></returns>
        public async Task<bool> DrawTextAsync(double? x = null, double? y = null, string text = "", string fontFamily = "", int? fontSize = null, bool bold = false, bool italic = false, string color = "")
        {
            // bold and italic are always sent as booleans, while the position and fontSize may be
            // null.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawText", isActionRequired: false, dataId, x, y, text, fontFamily, fontSize, bold, italic, color);
        }

        /// <summary>
        /// Selects a shape with the specified shape Id.
        /// </summary>
        /// <param name="shapeId">Specifies the shape id to select a shape.</param>
        /// <returns>The selectShape method returns the Promise<Boolean></returns>
        public async Task<bool> SelectShapeAsync(string shapeId)
        {
            // The returned bool comes straight from the script. No check on shapeId is made here.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.selectShape", isActionRequired: false, dataId, shapeId);
        }

        /// <summary>
        /// Deletes a shape with the specified shape Id.
        /// </summary>
        /// <param name="shapeId">Specifies the shape id to delete a shape.</param>
        /// <returns>The deleteShape method returns the void</returns>
        public async Task DeleteShapeAsync(string shapeId)
        {
            await InvokeMethod("sfBlazor.ImageEditor.deleteShape", dataId, shapeId);
        }

        /// <summary>
        /// Returns the currently available shape settings
        /// </summary>
        /// <returns>The getShapeSettings method returns the Promise<ShapeSettings[]></returns>
        public async Task<ShapeSettings[]> GetShapesAsync()
        {
            // The shape list is deserialized from the script's JSON into ShapeSettings, so names
            // on both sides must match for fields to fill.
            return await InvokeMethod<ShapeSettings[]>("sfBlazor.ImageEditor.getShapeSettings", isActionRequired: false, dataId);
        }

        /// <summary>
        /// Applies fine tune settings to the image.
        /// </summary>
        /// <param name="finetuneOption">Specifies the option of image finetune.</param>
        /// <param name="value">Specifies the value to apply image finetune.</param>
        /// <returns>The finetuneImage method returns the void</returns>
        public async Task FinetuneImageAsync(ImageFinetuneOption finetuneOption, int value)
        {
            // The value is passed as given, and any clamping to the option's range happens only in
            // the script.
            await InvokeMethod("sfBlazor.ImageEditor.finetuneImage", dataId, finetuneOption, value);
        }

        /// <summary>
        /// Applies a filter to the image.
        /// </summary>
        /// <param name="imageFilterOption">Specifies the option of image filter.</param>
        /// <returns>The applyImageFilter method returns the void.</returns>
        public async Task ApplyImageFilterAsync(ImageFilterOption imageFilterOption)
        {
            await InvokeMethod("sfBlazor.ImageEditor.applyImageFilter", dataId, imageFilterOption);
        }

        /// <summary>
        /// Perform undo operation for the applied canvas actions.
        /// </summary>
        /// <returns>The undo method returns the void.</returns>
        public async Task UndoAsync()
        {
            await InvokeMethod("sfBlazor.ImageEditor.undo", dataId);
        }

        /// <summary>
        /// Perform redo operation for the canvas actions.
        /// </summary>
        /// <returns>The redo method returns the void.</returns>
        public async Task RedoAsync()
        {
            await InvokeMethod("sfBlazor.ImageEditor.redo", dataId);
        }

        /// <summary>
        /// Returns the dimension of the current rendered image.
        /// </summary>
        /// <returns>The getImageDimension method returns the ImageDimension value.</returns>
        public async Task<ImageDimension> GetImageDimensionAsync()
        {
            // The dimension is deserialized from the script's JSON result into ImageDimension.
            return await InvokeMethod<ImageDimension>("sfBlazor.ImageEditor.getImageDimension", isActionRequired: false, dataId);
        }

        /// <summary>
        /// Draws an image in the specified position.
        /// </summary>
        /// <param name="data">Specifies the current image data url.</param>
        /// <param name="x">Specifies the x position to draw the image.</param>
        /// <param name="y">Specifies the y position to draw the image.</param>
        /// <param name="width">Specifies the width of the image.</param>
        /// <param name="height">Specifies the height of the image.</param>
        /// <param name="isAspectRatio">Specifies whether height and width of the image should maintain aspect ratio</param>
        /// <param name="degree">Specifies the rotation value for the image.</param>
        /// <returns>The drawImage method returns the Promise<Boolean></returns>
        public async Task<bool> DrawImageAsync(string data, double? x = null, double? y = null, int? width = null, int? height = null, bool? isAspectRatio = true, int? degree = null)
        {
            // isAspectRatio defaults to true, so width and height are not both honoured exactly
            // unless the caller passes false.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawImage", isActionRequired: false, dataId, data, x, y, width, height, isAspectRatio, degree);
        }

        /// <summary>
        /// Resize the current rendered image to the specified height and width.
        /// </summary>
        /// <param name="width">Specifies the width of the image.</param>
        /// <param name="height">Specifies the height of the image.</param>
        /// <param name="isAspectRatio">Specifies whether height and width of the image should maintain aspect ratio</param>
        /// <returns>The imageResize method returns the Promise<Boolean></returns>
        public async Task<bool> ImageResizeAsync(int? width = null, int? height = null, bool? isAspectRatio = true)
        {
            // isAspectRatio defaults to true here as well, so a call that sets only width relies
            // on the script to derive the height.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.imageResize", isActionRequired: false, dataId, width, height, isAspectRatio);
        }

        /// <summary>
        /// Draws an frame in the specified position.
        /// </summary>
        /// <param name="frameType">Specifies the frame type to draw the frame border over the image.</param>
        /// <param name="color">Specifies the color to draw the frame border.</param>
        /// <param name="gradientColor">Specifies the gradient color apart from the specified border color.</param>
        /// <param name="size">Specifies the frame border size.</param>
        /// <param name="inset">Specifies the frame border inset.</param>
        /// <param name="offset">Specifies the frame border offset.</param>
        /// <param name="borderRadius">Specifies the frame border radius.</param>
        /// <param name="frameLineStyle">Specifies the frame border style.</param>
        /// <param name="lineCount">Specifies the frame border line count.</param>
        /// <returns>The drawFrame method returns the Promise<Boolean></returns>
        public async Task<bool> DrawFrameAsync(FrameType frameType, string color = "#fff", string gradientColor = "", int size = 20, int? inset = null, int? offset = null, int? borderRadius = null, FrameLineStyle frameLineStyle = FrameLineStyle.Solid, int? lineCount = null)
        {
            // Size always has a value (20 by default), while inset, offset, borderRadius and
            // lineCount may be null and are sent positionally in this order.
            return await InvokeMethod<bool>("sfBlazor.ImageEditor.drawFrame", isActionRequired: false, dataId, frameType, color, gradientColor, size, inset, offset, borderRadius, frameLineStyle, lineCount);
        }

        /// <summary>
        /// Refresh the component rendering.
        /// </summary>
        public async Task RefreshAsync()
        {
            await InvokeMethod("sfBlazor.ImageEditor.refresh", dataId);
        }
    }
}
#nullable disable
