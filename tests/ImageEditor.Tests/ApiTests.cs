/*
 * Each test calls one or more public methods on the renderer's dispatcher, then reads the recorded
 * JS interop invocations through Args and Calls. It checks the function name and the exact
 * argument array. Arrays are compared element by element with object equality, and a boxed int
 * never equals a boxed double, so the tests fix the numeric type of every argument as well as its
 * value. Where a method returns the script's answer, the test first registers that answer, because
 * loose interop would otherwise hand back the default of the type.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Bunit;
using Syncfusion.Blazor.ImageEditor;
using Xunit;

namespace ImageEditor.Tests;

/// <summary>
/// One test per job of the public API (SfImageEditor.Methods.cs): the script function each call names,
/// the arguments it hands over in the script's positional order, and what it makes of the answer.
/// </summary>
public class ApiTests : EditorTestContext
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so no two tests share an editor or
    /// its recorded calls.
    /// </summary>
    private readonly IRenderedComponent<SfImageEditor> cut;

    /// <summary>
    /// RenderEditor returns only after the editor's first parameter pass has finished, and that
    /// pass waits for the script.
    /// </summary>
    public ApiTests() => cut = RenderEditor();

    /// <summary>
    /// Every script call checked here carries this id as its first argument.
    /// </summary>
    private string Id => cut.Instance.dataId;

    /// <summary>
    /// Runs the call through the rendered component's dispatcher, as an event handler would run,
    /// and awaits its task.
    /// </summary>
    private Task Run(Func<SfImageEditor, Task> call) => cut.InvokeAsync(() => call(cut.Instance));

    /// <summary>
    /// The same, for methods whose result is the script's answer.
    /// </summary>
    private Task<T> Run<T>(Func<SfImageEditor, Task<T>> call) => cut.InvokeAsync(() => call(cut.Instance));

    /// <summary>
    /// Matches any arguments. Without this, loose mode answers with default(T): CropAsync, for
    /// example, would return false and the assertion on its result would fail.
    /// </summary>
    private void Answer<T>(string function, T result) => JSInterop.Setup<T>(Fn + function, _ => true).SetResult(result);

    /// <summary>An answer as the script sends it: camelCase JSON, read the way Blazor's interop reads it.</summary>
    private static T FromScript<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions(JsonSerializerDefaults.Web));

    [Fact]
    public async Task Open_HandsTheImageToTheScript()
    {
        await Run(e => e.OpenAsync("https://example.test/flower.png"));

        Assert.Equal(new object[] { Id, "https://example.test/flower.png" }, Args("open"));
    }

    [Fact]
    public async Task Export_SendsFileTypeBeforeFileName_PngByDefault()
    {
        // The script's save function takes the file type before the name, the reverse of
        // ExportAsync's own parameter order.
        await Run(e => e.ExportAsync("holiday", ImageEditorFileType.JPEG));
        Assert.Equal(new object[] { Id, ImageEditorFileType.JPEG, "holiday" }, Args("save"));

        await Run(e => e.ExportAsync());
        // With no arguments, the expected call carries PNG and an empty string as the name, not
        // null.
        Assert.Equal(new object[] { Id, ImageEditorFileType.PNG, "" }, Args("save"));
    }

    [Fact]
    public async Task ImageDataAndDimension_DecodeTheScriptAnswers()
    {
        // QUJD is the base64 form of the three bytes of ABC, which the byte getter below is
        // expected to return.
        Answer("getImageDataUrl", "data:image/png;base64,QUJD");
        // Built from the lowercase keys the script sends; Web defaults match property names
        // without regard to case, so x, y, width and height must fill ImageDimension.
        Answer("getImageDimension", FromScript<ImageDimension>("""{"x":5,"y":6,"width":300,"height":200}"""));

        // No answer is registered for the byte getter itself, so its bytes can only come from the
        // getImageDataUrl answer, with the base64 payload decoded.
        Assert.Equal("ABC"u8.ToArray(), Assert.IsType<byte[]>(await Run(e => e.GetImageDataAsync())));
        Assert.Equal("data:image/png;base64,QUJD", await Run(e => e.GetImageDataUrlAsync()));
        var dimension = await Run(e => e.GetImageDimensionAsync());

        Assert.Equal(new double?[] { 5, 6, 300, 200 }, new double?[] { dimension.X, dimension.Y, dimension.Width, dimension.Height });
        // Both getters reach getImageDataUrl, so it may be called more than once; every such call
        // must carry the id alone.
        Assert.All(Calls("getImageDataUrl"), call => Assert.Equal(new object[] { Id }, call.Arguments));
        Assert.Equal(new object[] { Id }, Args("getImageDimension"));
    }

    [Fact]
    public async Task CropAndSelect_SendSelectionAndReturnTheCropAnswer()
    {
        Answer("crop", true);

        await Run(e => e.SelectAsync("circle", 10, 20, 30, 40));
        Assert.True(await Run(e => e.CropAsync()));
        await Run(e => e.ClearSelectionAsync());

        // SelectAsync got int literals, but the expected array holds doubles, so the method must
        // forward them as double. The false after the shape name is what this API sends; the crop
        // menu in the view tests sends true instead.
        Assert.Equal(new object[] { Id, "circle", false, 10d, 20d, 30d, 40d }, Args("select"));
        Assert.Equal(new object[] { Id }, Args("crop"));
        Assert.Equal(new object[] { Id }, Args("clearSelection"));
    }

    [Fact]
    public async Task RotateAndFlip_SendDegreeAndDirection()
    {
        Answer("rotate", true);

        Assert.True(await Run(e => e.RotateAsync(90)));
        await Run(e => e.FlipAsync(ImageEditorDirection.Vertical));

        // The degree stays an int, unlike the coordinates of select.
        Assert.Equal(new object[] { Id, 90 }, Args("rotate"));
        Assert.Equal(new object[] { Id, ImageEditorDirection.Vertical }, Args("flip"));
    }

    [Fact]
    public async Task Zoom_SendsFactorAndPoint()
    {
        var point = new ImageEditorPoint { X = 40, Y = 60 };

        await Run(e => e.ZoomAsync(2.5, point));

        Assert.Equal(new object[] { Id, 2.5, point }, Args("zoom"));
    }

    [Fact]
    public async Task DrawShapes_SendEachShapeInScriptOrder_AndReturnTheAnswer()
    {
        // A single setup answers every function whose name starts with draw, so each draw method
        // below returns true without an Answer of its own.
        JSInterop.Setup<bool>(call => call.Identifier.StartsWith(Fn + "draw", StringComparison.Ordinal)).SetResult(true);
        var points = new[] { new ImageEditorPoint { X = 1, Y = 2 }, new ImageEditorPoint { X = 3, Y = 4 } };

        Assert.True(await Run(e => e.DrawEllipseAsync(10, 20, 30, 40, 2, "#f00", "#0f0")));
        Assert.True(await Run(e => e.DrawArrowAsync(1, 2, 3, 4, 5, "#000")));
        Assert.True(await Run(e => e.DrawPathAsync(points, 3, "#111")));
        Assert.True(await Run(e => e.DrawLineAsync(1, 2, 3, 4, 5, "#222")));
        Assert.True(await Run(e => e.DrawRectangleAsync(1, 2, 30, 40, 5, "#333", "#444")));
        Assert.True(await Run(e => e.DrawTextAsync(1, 2, "Hi", "Arial", 20, true, false, "#555")));
        Assert.True(await Run(e => e.DrawImageAsync("data:image/png;base64,QUJD", 1, 2, 30, 40)));

        Assert.Equal(new object[] { Id, 10d, 20d, 30d, 40d, 2d, "#f00", "#0f0" }, Args("drawEllipse"));
        // The arrow call ends with two head types that DrawArrowAsync was not given: None for the
        // start and SolidArrow for the end.
        Assert.Equal(new object[] { Id, 1d, 2d, 3d, 4d, 5d, "#000", ImageEditorArrowHeadType.None, ImageEditorArrowHeadType.SolidArrow }, Args("drawArrow"));
        Assert.Equal(new object[] { Id, points, 3d, "#111" }, Args("drawPath"));
        Assert.Equal(new object[] { Id, 1d, 2d, 3d, 4d, 5d, "#222" }, Args("drawLine"));
        // drawRectangle sends x and y as doubles (1d, 2d) but width, height and stroke width as
        // ints (30, 40, 5), so changing any of these parameter types fails this test.
        Assert.Equal(new object[] { Id, 1d, 2d, 30, 40, 5, "#333", "#444" }, Args("drawRectangle"));
        // drawText likewise keeps its font size an int (20).
        Assert.Equal(new object[] { Id, 1d, 2d, "Hi", "Arial", 20, true, false, "#555" }, Args("drawText"));
        // drawImage ends with true and null, two values the call did not pass.
        Assert.Equal(new object[] { Id, "data:image/png;base64,QUJD", 1d, 2d, 30, 40, true, null }, Args("drawImage"));
    }

    [Fact]
    public async Task Shapes_GetSelectAndDeleteById()
    {
        // Parsed from camelCase JSON, so this also checks that "id" fills ID, that the string
        // "Rectangle" becomes ShapeType.Rectangle, and that the points and the fontStyle array
        // come through.
        Answer("getShapeSettings", FromScript<ShapeSettings[]>("""
            [{"id":"shape_1","type":"Rectangle","startX":10,"startY":20,"width":30,"height":40,
              "strokeColor":"#fff","fillColor":"#000","strokeWidth":2,"fontStyle":["bold"],"points":[{"x":1,"y":2}]}]
            """));
        Answer("selectShape", true);

        var shape = Assert.Single(await Run(e => e.GetShapesAsync()));
        Assert.True(await Run(e => e.SelectShapeAsync("shape_1")));
        await Run(e => e.DeleteShapeAsync("shape_1"));

        Assert.Equal(("shape_1", ShapeType.Rectangle, "#fff", "#000"), (shape.ID, shape.Type, shape.StrokeColor, shape.FillColor));
        Assert.Equal(new double?[] { 10, 20, 30, 40, 2, 1, 2 }, new double?[] { shape.StartX, shape.StartY, shape.Width, shape.Height, shape.StrokeWidth, shape.Points[0].X, shape.Points[0].Y });
        Assert.Equal(new[] { "bold" }, shape.FontStyle);
        Assert.Equal(new object[] { Id }, Args("getShapeSettings"));
        Assert.Equal(new object[] { Id, "shape_1" }, Args("selectShape"));
        Assert.Equal(new object[] { Id, "shape_1" }, Args("deleteShape"));
    }

    [Fact]
    public async Task Finetune_SendsOptionAndValue()
    {
        await Run(e => e.FinetuneImageAsync(ImageFinetuneOption.Contrast, 30));

        // The value goes over as an int, after the option enum.
        Assert.Equal(new object[] { Id, ImageFinetuneOption.Contrast, 30 }, Args("finetuneImage"));
    }

    [Fact]
    public async Task Filter_SendsTheFilter()
    {
        await Run(e => e.ApplyImageFilterAsync(ImageFilterOption.Sepia));

        Assert.Equal(new object[] { Id, ImageFilterOption.Sepia }, Args("applyImageFilter"));
    }

    [Fact]
    public async Task Frame_SendsEverySettingInScriptOrder_WithDefaults()
    {
        Answer("drawFrame", true);

        Assert.True(await Run(e => e.DrawFrameAsync(FrameType.Line, "#000", "#f00", 40, 5, 6, 7, FrameLineStyle.Dashed, 3)));
        // A full call passes every setting straight through in the method's own order.
        Assert.Equal(new object[] { Id, FrameType.Line, "#000", "#f00", 40, 5, 6, 7, FrameLineStyle.Dashed, 3 }, Args("drawFrame"));

        await Run(e => e.DrawFrameAsync(FrameType.Mat));
        // With only the type given, the call carries #fff as colour, an empty gradient, 20 as
        // size, null for the next three values, Solid as line style and null last.
        Assert.Equal(new object[] { Id, FrameType.Mat, "#fff", "", 20, null, null, null, FrameLineStyle.Solid, null }, Args("drawFrame"));
    }

    [Fact]
    public async Task Resize_SendsSizeAndAspectRatio_KeptByDefault()
    {
        Answer("imageResize", true);

        Assert.True(await Run(e => e.ImageResizeAsync(200, 100, false)));
        Assert.Equal(new object[] { Id, 200, 100, false }, Args("imageResize"));

        await Run(e => e.ImageResizeAsync(200));
        // With only the width given, height goes as null and the aspect-ratio flag as true.
        Assert.Equal(new object[] { Id, 200, null, true }, Args("imageResize"));
    }

    [Fact]
    public async Task UndoRedoResetRefresh_EachCallItsFunction()
    {
        await Run(e => e.UndoAsync());
        await Run(e => e.RedoAsync());
        await Run(e => e.ResetAsync());
        await Run(e => e.RefreshAsync());

        foreach (var function in new[] { "undo", "redo", "reset", "refresh" })
        {
            // Assert.Single also fails if a method called its function twice, or called another
            // method's function.
            Assert.Equal(new object[] { Id }, Assert.Single(Calls(function)).Arguments);
        }
    }

    [Fact]
    public async Task FreehandDraw_EnableSendsTrue_DisableSendsFalse()
    {
        await Run(e => e.EnableFreehandDrawAsync());
        Assert.Equal(new object[] { Id, true }, Args("freehandDraw"));

        await Run(e => e.DisableFreehandDrawAsync());
        // Enable and disable share one script function and differ only by the flag.
        Assert.Equal(new object[] { Id, false }, Args("freehandDraw"));
    }
}
