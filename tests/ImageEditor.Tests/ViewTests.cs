/*
 * Each test renders the editor, sometimes with child content that supplies event handlers,
 * finetune settings or templates. It then clicks or changes rendered elements through bUnit and
 * checks two things: the markup the handlers left behind and the arguments recorded for
 * page-script calls. The helpers turn one CSS scope into that dropdown's button, icon, popup and
 * colour picker, so the same string drives both the click and the check. Script answers that a
 * test depends on are set up before rendering, since loose interop would otherwise give defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.ImageEditor;
using Syncfusion.Blazor.ImageEditor.Internal;
using Syncfusion.Blazor.Navigations;
using Xunit;

namespace ImageEditor.Tests;

/// <summary>
/// The view's jobs, through the rendered component: click or change a rendered control, then check
/// what its handler set (as rendered: labels, icons, open popups) and what it handed to the script.
/// </summary>
public class ViewTests : EditorTestContext
{
    /// <summary>
    /// Each helper below prefixes its own selector with one of these scopes.
    /// </summary>
    private const string Main = ".e-ie-main-toolbar", Crop = ".e-ie-crop-dropdown", Annotation = ".e-ie-annotation-dropdown";
    /// <summary>
    /// The palette tile that the colour tests click, matched by its data-value.
    /// </summary>
    private const string Green = "#4caf50";

    /// <summary>
    /// Set by Editor at the start of each test; every helper reads it.
    /// </summary>
    private IRenderedComponent<SfImageEditor> cut;

    private string Id => cut.Instance.dataId;

    private void Editor(Action<ComponentParameterCollectionBuilder<SfImageEditor>> parameters = null) => cut = RenderEditor(parameters);

    /// <summary>
    /// Handlers given here become parameters of an ImageEditorEvents child, which is what the
    /// editor raises its events through.
    /// </summary>
    private void EditorWithEvents(Action<ComponentParameterCollectionBuilder<ImageEditorEvents>> events) =>
        Editor(p => p.AddChildContent<ImageEditorEvents>(events));

    /// <summary>
    /// Raises the element's click handler with an empty MouseEventArgs and awaits it.
    /// </summary>
    private Task Click(string selector) => cut.Find(selector).ClickAsync(new MouseEventArgs());

    /// <summary>Opens the dropdown inside <paramref name="scope"/>, then picks its entry <paramref name="itemId"/>.</summary>
    private async Task Choose(string scope, string itemId)
    {
        // Opening before picking follows the user's order; afterwards the tests expect the last
        // updateShapeStroke call to name the item that was current before the pick, for example
        // arial before georgia.
        await Click($"{scope} button.e-dropdown-btn");
        // Items are found by data-id, the value the script later receives, not the shown text
        // (georgia is shown as Georgia).
        await Click($"{scope} li.e-item[data-id='{itemId}']");
    }

    /// <summary>
    /// Trimmed so that whitespace in the button's markup does not count.
    /// </summary>
    private string Label(string scope) => cut.Find($"{scope} button.e-dropdown-btn").TextContent.Trim();

    /// <summary>
    /// The full class list, so icon checks compare whole strings such as e-btn-icon e-icons
    /// e-circle.
    /// </summary>
    private string Icon(string scope) => cut.Find($"{scope} button.e-dropdown-btn .e-btn-icon").ClassName;

    /// <summary>
    /// A popup counts as open unless its style contains display:none, so one with no style
    /// attribute counts as open; Find throws if the scope has no popup at all.
    /// </summary>
    private bool IsOpen(string scope) => !(cut.Find($"{scope} .e-dropdown-popup").GetAttribute("style") ?? "").Contains("display:none");

    /// <summary>The item id that the last opened menu asked the script to mark.</summary>
    private object Marked => Args("updateShapeStroke")[1];

    /// <summary>The colour the view hands to the colour picker inside <paramref name="scope"/>.</summary>
    private string PickerValue(string scope)
    {
        // Scopes are CSS selectors while CssClass holds the bare class, so the leading dot is
        // removed.
        var css = scope.TrimStart('.');
        // A picker inside the toolbar is found through the toolbar item that carries the class.
        var item = cut.FindComponents<ToolbarItem>().FirstOrDefault(t => t.Instance.CssClass == css);
        // Otherwise the dropdown button whose own CssClass matches is used; Single throws when
        // there is none or more than one.
        return (item?.FindComponent<ImageEditorDropdownButton>() ?? cut.FindComponents<ImageEditorDropdownButton>().Single(d => d.Instance.CssClass == css)).Instance.Value;
    }

    [Fact]
    public async Task CropMenu_ShowsAndSelectsTheChoice_CancelRestoresTheLastConfirmedOne()
    {
        Editor();

        // The crop menu starts on custom, so custom is marked; picking circle shows Circle with
        // the e-circle icon, closes the popup and sends select with true.
        await Choose(Crop, "circle");
        Assert.Equal("custom", Marked);
        Assert.Equal(("Circle", "e-btn-icon e-icons e-circle", false), (Label(Crop), Icon(Crop), IsOpen(Crop)));
        Assert.Equal(new object[] { Id, "circle", true }, Args("select"));

        // OK confirms circle; the next pick, 16:9, is only a preview for Cancel to undo.
        await Click($"{Main} [data-item-id=ok]");
        await Choose(Crop, "16:9");
        Assert.Equal(("16:9", "e-btn-icon e-icons e-custom-e"), (Label(Crop), Icon(Crop)));
        await Click($"{Main} [data-item-id=cancel]");

        // Cancel brings back circle, the last confirmed choice, not custom, the starting one.
        Assert.Equal(("Circle", "e-btn-icon e-icons e-circle"), (Label(Crop), Icon(Crop)));
        Assert.Equal(new object[] { Id, "cancel" }, Args("toolbarClicked"));
    }

    [Fact]
    public async Task AnnotationMenu_ToolbarUpdatingEditsOrCancelsTheItemsBeforeDrawShape_ContextualMenuRerendersWithThem()
    {
        var seen = new List<ShapeType>();
        // Records each shape seen. Cancels the text toolbar, and for other shapes drops the
        // Duplicate item and adds a Stamp item.
        EditorWithEvents(e => e.Add(x => x.ToolbarUpdating, (ToolbarEventArgs args) =>
        {
            seen.Add(args.ToolbarType);
            args.Cancel = args.ToolbarType == ShapeType.Text;
            if (!args.Cancel)
            {
                args.ToolbarItems.RemoveAll(item => item.Name == "Duplicate");
                args.ToolbarItems.Add(new ImageEditorToolbarItemModel { Id = "stamp", Text = "Stamp", CssClass = "stamp" });
            }
        }));

        await Choose(Annotation, "rectangle");
        var draw = Args("drawShape");
        Assert.Equal(new object[] { Id, "rectangle" }, draw[..2]);
        // drawShape's third argument lists the selectors to show: the rectangle's items, then
        // e-ie-ct-rectangle1, the class given to the added Stamp item; the removed Duplicate is
        // absent.
        Assert.Equal(new[] { ".e-ie-toolbar-annotation", ".e-ie-toolbar-main-separator", ".e-ie-toolbar-e-shape-fill-color", ".e-ie-toolbar-e-shape-color", ".e-ie-toolbar-e-shape-size", ".e-ie-toolbar-main-delete-btn", ".e-ie-ct-rectangle1" }, draw[2]);
        // Stamp renders in the contextual toolbar with both its own class and the generated one,
        // and not in the main toolbar.
        Assert.Equal("Stamp", cut.Find(".e-ie-contextual-toolbar .stamp.e-ie-ct-rectangle1").TextContent.Trim());
        Assert.Empty(cut.FindAll($"{Main} .e-ie-ct-rectangle1"));
        Assert.Equal("e-btn-icon e-icons e-rectangle", Icon(".e-ie-toolbar-annotation"));

        await Choose(Annotation, "text");
        // The cancelled text toolbar still raised ToolbarUpdating but stopped drawShape, so the
        // single call is the rectangle's.
        Assert.Equal(new[] { ShapeType.Rectangle, ShapeType.Text }, seen);
        Assert.Single(Calls("drawShape"));

        // The contextual annotation dropdown marks text, the last pick, even though that toolbar
        // was cancelled; it selects with false.
        await Choose(".e-ie-toolbar-annotation", "ellipse");
        Assert.Equal("text", Marked);
        Assert.Equal(new object[] { Id, "ellipse", false }, Args("select"));
        // Other updateToolbar calls may come first and the list arrives after a later render, so
        // the test waits for a call whose second argument is a list.
        await cut.WaitForAssertionAsync(() => Assert.Contains(Calls("updateToolbar"), c => c.Arguments[1] is List<string>));
        var shown = Assert.IsType<List<string>>(Args("updateToolbar")[1]);
        Assert.Equal(new[] { ".e-ie-toolbar-annotation", ".e-ie-toolbar-main-separator" }, shown.Take(2));
        // For ellipse the list holds the two leading items and then only e-ie-ct-ellipse1, without
        // the colour and size items of the rectangle's drawShape list.
        Assert.Equal(new[] { ".e-ie-ct-ellipse1" }, shown.Skip(2));
        Assert.Equal("Stamp", cut.Find(".e-ie-contextual-toolbar .stamp.e-ie-ct-ellipse1").TextContent.Trim());
        Assert.Equal("e-btn-icon e-icons e-circle", Icon(".e-ie-toolbar-annotation"));
    }

    [Fact]
    public async Task FontFamilyAndSize_ShowTheChoiceAndHandItToTheScript()
    {
        Editor();
        const string family = ".e-ie-toolbar-e-font-family", size = ".e-ie-toolbar-e-font-size";

        await Choose(family, "georgia");
        // Font family starts at arial and size at 3, which is why those are marked.
        Assert.Equal(("arial", "Georgia", false), (Marked, Label(family), IsOpen(family)));
        Assert.Equal(new object[] { Id, "georgia" }, Args("updateFontFamily"));

        await Choose(size, "7");
        Assert.Equal(("3", "7", false), (Marked, Label(size), IsOpen(size)));
        Assert.Equal(new object[] { Id, "7" }, Args("updateFontSize"));
    }

    [Fact]
    public async Task StrokeWidths_ShapeAndLineShareTheirLabel_PenKeepsItsOwn()
    {
        Editor();
        const string shape = ".e-ie-toolbar-e-shape-size", line = ".e-ie-toolbar-e-line-size", pen = ".e-ie-toolbar-e-pen-size";

        await Choose(shape, "3");
        // Shape and line share one current stroke size: picking 3 on shape sets both labels to
        // Medium, and the line menu then marks 3.
        Assert.Equal(("1", "Medium", "Medium", false), (Marked, Label(shape), Label(line), IsOpen(shape)));
        Assert.Equal(new object[] { Id, "3" }, Args("updateStrokeWidth"));

        await Choose(line, "4");
        Assert.Equal(("3", "Large", "Large", false), (Marked, Label(shape), Label(line), IsOpen(line)));
        // Both of these go to updateStrokeWidth; only the pen has its own function.
        Assert.Equal(new object[] { Id, "4" }, Args("updateStrokeWidth"));

        await Choose(pen, "5");
        // The pen has its own size, starting at 2, and picking 5 there leaves the shape label at
        // Large.
        Assert.Equal(("2", "X-Large", "Large", false), (Marked, Label(pen), Label(shape), IsOpen(pen)));
        Assert.Equal(new object[] { Id, "5" }, Args("updatePenStrokeWidth"));
    }

    /// <summary>
    /// The first four cases hand the script a selector string, the last three an ElementReference;
    /// the two frame pickers add the frame type, and only fill and gradient ask for marking.
    /// </summary>
    public static TheoryData<string, string, string, string, string> ColorPickers => new()
    {
        // scope, script function, its second argument (null: the element), its fourth (frame type), element marked on first open
        { ".e-ie-toolbar-e-font-color", "updateFontColor", ".e-ie-toolbar-e-font-color", null, null },
        { ".e-ie-toolbar-e-shape-color", "updateStrokeColor", ".e-ie-toolbar-e-shape-color", null, null },
        { ".e-ie-toolbar-e-line-color", "updateStrokeColor", ".e-ie-toolbar-e-line-color", null, null },
        { ".e-ie-toolbar-e-pen-color", "updatePenStrokeColor", ".e-ie-toolbar-e-pen-color", null, null },
        { ".e-ie-toolbar-e-shape-fill-color", "updateFillColor", null, null, "_shapeFillColor" },
        { ".e-ie-frame-color", "updateFrameColor", null, "color", null },
        { ".e-ie-frame-gradient-color", "updateFrameColor", null, "gradient", "_frameGradientColor" },
    };

    [Theory]
    [MemberData(nameof(ColorPickers))]
    public async Task ColorPicker_HandsTheColourToTheScript_StoresIt_ClosesItsDropdown(string scope, string function, string target, string frameType, string marked)
    {
        Editor();

        // This first open comes before any colour is picked, so it is the one that may ask
        // selFillColor to mark the element.
        await Click($"{scope} button.e-dropdown-btn");
        await Click($"{scope} span.e-tile[data-value='{Green}']");

        var args = Args(function);
        Assert.Equal(Id, args[0]);
        if (target == null)
        {
            // The element reference is checked only by type, since its value cannot be compared
            // here.
            Assert.IsType<ElementReference>(args[1]);
        }
        else
        {
            Assert.Equal(target, args[1]);
        }
        // For example, the shape colour picker expects [Green] and the gradient picker [Green,
        // gradient].
        Assert.Equal(frameType == null ? new object[] { Green } : new object[] { Green, frameType }, args[2..]);
        // The picked colour becomes the picker's value, and picking closes the dropdown.
        Assert.Equal((Green, false), (PickerValue(scope), IsOpen(scope)));

        // A picker with no colour yet asks the script to mark its element on the first open only.
        await Click($"{scope} button.e-dropdown-btn");
        // The marked id is the root element's id followed by a suffix such as _shapeFillColor.
        var rootId = cut.Find(".e-image-editor").Id;
        // The picker is opened twice, before and after the pick, yet at most one id is expected.
        Assert.Equal(marked == null ? Array.Empty<object>() : new object[] { rootId + marked }, Calls("selFillColor").Select(c => c.Arguments[0]));
    }

    [Fact]
    public async Task ArrowHeads_ShowTheChoiceAndHandItToTheScript()
    {
        Editor();
        const string start = ".e-ie-toolbar-e-arrow-start", end = ".e-ie-toolbar-e-arrow-end";

        await Choose(start, "5");
        // The start head starts at 1 and the end head at 4; choosing 5 shows Circle, choosing 2
        // shows Bar, and each sends updateArrow naming the end that changed.
        Assert.Equal(("1", "Circle", false), (Marked, Label(start), IsOpen(start)));
        Assert.Equal(new object[] { Id, "startArrow", "5" }, Args("updateArrow"));

        await Choose(end, "2");
        Assert.Equal(("4", "Bar", false), (Marked, Label(end), IsOpen(end)));
        Assert.Equal(new object[] { Id, "endArrow", "2" }, Args("updateArrow"));
    }

    [Fact]
    public async Task Frame_ShowsTheScriptsSettings_DropdownsSetTheirValue_FrameTypeResetsTheLabels()
    {
        // Answered before rendering, so the panel shown after the frame click reflects these
        // values: size, inset, offset and radius as percentages, the line count bare, the style
        // capitalised.
        JSInterop.Setup<ImageFrameSettings>(Fn + "getFrameSettings", _ => true).SetResult(new ImageFrameSettings
        {
            Type = FrameType.Mat, Size = 40, Inset = 60, Offset = 80, BorderRadius = 20, LineCount = 3,
            Color = "#ff9800", GradientColor = "#2196f3", FrameLineStyle = FrameLineStyle.Dashed,
        });
        Editor();
        string[] types = { "size", "inset", "offset", "radius", "amount", "border" };
        string[] Labels() => types.Select(type => Label(".e-ie-frame-" + type)).ToArray();

        await Click($"{Main} [data-item-id=frame]");
        Assert.Equal(new object[] { Id }, Args("getFrameSettings"));
        Assert.Equal(new object[] { Id, "frame" }, Args("toolbarClicked"));
        Assert.Equal(new[] { "40%", "60%", "80%", "20%", "3", "Dashed" }, Labels());
        Assert.Equal(("#ff9800", "#2196f3"), (PickerValue(".e-ie-frame-color"), PickerValue(".e-ie-frame-gradient-color")));

        // Each pair is the value to pick and the one expected to be marked when its menu opens,
        // taken from the script's settings; size picks 80 while 40 is marked.
        var picks = new[] { ("80", "40"), ("40", "60"), ("100", "80"), ("60", "20"), ("5", "3"), ("dotted", "dashed") };
        // Zip pairs types and picks by position, so both arrays must keep the same order.
        foreach (var (type, (pick, current)) in types.Zip(picks))
        {
            await Choose(".e-ie-frame-" + type, pick);
            Assert.Equal((current, false), (Marked, IsOpen(".e-ie-frame-" + type)));
            // Each pick sends the dropdown's type and the picked id.
            Assert.Equal(new object[] { Id, type, pick }, Args("updateFrameValue"));
        }
        Assert.Equal(new[] { "80%", "40%", "100%", "60%", "5", "Dotted" }, Labels());

        // Choosing another frame type resets size, inset, offset, radius and amount to 20%, 20%,
        // 60%, 0% and 1, but keeps the Dotted border.
        await Click(".e-ie-frame-panel [data-item-id=frameInset]");
        Assert.Equal(new[] { "20%", "20%", "60%", "0%", "1", "Dotted" }, Labels());
        Assert.Equal(new object[] { Id, "frameInset" }, Args("toolbarClicked"));
    }

    [Fact]
    public async Task SaveMenu_HandsTheChosenFormatToTheScript()
    {
        Editor();
        const string save = ".e-ie-save-dropdown";

        await Click($"{save} button.e-dropdown-btn");
        // The JPEG entry is found by its text rather than a data-id.
        await cut.FindAll($"{save} li.e-item").Single(li => li.TextContent == "JPEG").ClickAsync(new MouseEventArgs());

        // The menu sends the format as the string JPEG with no file name, whereas ExportAsync
        // sends the enum value and a name.
        Assert.Equal(new object[] { Id, "JPEG" }, Args("save"));
        Assert.False(IsOpen(save));
    }

    [Fact]
    public async Task FinetuneItem_SetsTheSliderLabelAndRange_FromTheSettingsOrTheDefault()
    {
        // Every getSliderValue call answers 25, so both panels below show 25 whatever their range.
        JSInterop.Setup<int>(Fn + "getSliderValue", _ => true).SetResult(25);
        // Only hue gets a custom range, -30 to 60; brightness keeps the default -100 to 100.
        Editor(p => p.AddChildContent<ImageEditorFinetuneSettings>(f => f.Add(x => x.Hue, new ImageFinetuneValue { Min = -30, Max = 60 })));
        (string, string, string, string) Slider()
        {
            var slider = cut.Find(".e-ie-finetune-panel .e-slider");
            return (cut.Find(".e-ie-slider-label").TextContent, slider.GetAttribute("min"), slider.GetAttribute("max"), slider.GetAttribute("value"));
        }

        await Click($"{Main} [data-item-id=finetune]");
        Assert.Equal(("Brightness", "-100", "100", "25"), Slider());
        Assert.Equal(new object[] { Id, "brightness" }, Args("getSliderValue"));
        Assert.Equal(new object[] { Id, "finetune" }, Args("toolbarClicked"));

        await Click(".e-ie-finetune-panel [data-item-id=hue]");
        Assert.Equal(("Hue", "-30", "60", "25"), Slider());
        Assert.Equal(new object[] { Id, "hue" }, Args("getSliderValue"));

        // The change sends the label text Hue, capitalised, and the value as the int 20 from the
        // string "20".
        await cut.Find(".e-ie-finetune-panel .e-slider").ChangeAsync(new ChangeEventArgs { Value = "20" });
        Assert.Equal(new object[] { Id, "Hue", 20 }, Args("updateSliderValue"));
    }

    [Fact]
    public async Task Reset_RestoresTheDefaultLabels()
    {
        // Two localized texts replace the defaults of crop custom and of the smallest shape
        // stroke; the localizer gives null for every other key, so those texts stay English.
        Texts["ImageEditor_CropCustomText"] = "Libre";
        Texts["ImageEditor_ShapeStrokeXSmallText"] = "Très fin";
        Editor();
        var menus = new (string Scope, string Pick, string Default)[]
        {
            (Crop, "square", "Libre"), (".e-ie-toolbar-e-shape-size", "4", "Très fin"), (".e-ie-toolbar-e-pen-size", "5", "Small"),
            (".e-ie-toolbar-e-arrow-start", "2", "None"), (".e-ie-toolbar-e-arrow-end", "1", "Arrow Solid"),
            (".e-ie-toolbar-e-font-family", "roboto", "Arial"), (".e-ie-toolbar-e-font-size", "9", "3"), (".e-ie-frame-border", "dashed", "Solid"),
        };
        foreach (var menu in menus)
        {
            await Choose(menu.Scope, menu.Pick);
            // Each menu is checked right after its pick, so the reset below has a changed label to
            // undo.
            Assert.NotEqual(menu.Default, Label(menu.Scope));
        }
        // The finetune panel and the fill colour are moved off their defaults too.
        await Click(".e-ie-finetune-panel [data-item-id=blur]");
        await Click(".e-ie-toolbar-e-shape-fill-color button.e-dropdown-btn");
        await Click($".e-ie-toolbar-e-shape-fill-color span.e-tile[data-value='{Green}']");

        await Click($"{Main} [data-item-id=reset]");

        // Reset must bring back every label, the localized ones included, such as Libre for crop
        // and Très fin for shape size.
        Assert.Equal(menus.Select(menu => menu.Default), menus.Select(menu => Label(menu.Scope)));
        Assert.Equal("e-btn-icon e-icons e-custom", Icon(Crop));
        // After reset the slider shows Brightness with value 1, the fill picker is empty again and
        // the shape colour is #fff.
        Assert.Equal(("Brightness", "1"), (cut.Find(".e-ie-slider-label").TextContent, cut.Find(".e-ie-finetune-panel .e-slider").GetAttribute("value")));
        Assert.Equal(("", "#fff"), (PickerValue(".e-ie-toolbar-e-shape-fill-color"), PickerValue(".e-ie-toolbar-e-shape-color")));
        Assert.Equal(new object[] { Id, "reset" }, Args("toolbarClicked"));
    }

    [Fact]
    public async Task QuickAccessToolbarClick_TellsTheScriptThenRaisesQuickAccessToolbarClicked()
    {
        var raised = new List<(string Id, int ScriptCalls)>();
        // The handler notes how many quickAccessToolbarClicked script calls exist when it runs; a
        // count of 1 means the script was told before the event was raised.
        EditorWithEvents(e => e.Add(x => x.QuickAccessToolbarClicked, (ClickEventArgs args) => raised.Add((args.Item.Id, Calls("quickAccessToolbarClicked").Count))));

        await Click(".e-ie-quick-access-toolbar [data-item-id=clone]");

        Assert.Equal(new object[] { Id, "clone" }, Args("quickAccessToolbarClicked"));
        Assert.Equal(new[] { ("clone", 1) }, raised);
    }

    [Fact]
    public async Task ConfirmDialog_OkCancelAndClose_HideItAndGiveUpdateDialogItsAction()
    {
        Editor();
        // OK gives dlgBtnClick; the other footer button and the close icon both give
        // dlgCloseBtnClick.
        var closers = new[] { (".e-dialog .e-footer-content .e-primary", "dlgBtnClick"), (".e-dialog .e-footer-content .e-btn:not(.e-primary)", "dlgCloseBtnClick"), (".e-dialog .e-dlg-closeicon-btn", "dlgCloseBtnClick") };

        foreach (var (closer, action) in closers)
        {
            // UpdateDialog changes what is rendered, so it runs through the renderer's dispatcher.
            await cut.InvokeAsync(() => cut.Instance.UpdateDialog(true));
            Assert.Single(cut.FindAll(".e-dialog"));

            await Click(closer);

            Assert.Empty(cut.FindAll(".e-dialog"));
            Assert.Equal(new object[] { Id, action }, Args("updateDialog"));
        }
        // Three closes made three calls, so showing the dialog with UpdateDialog(true) makes no
        // updateDialog call of its own.
        Assert.Equal(3, Calls("updateDialog").Count);
    }

    [Fact]
    public async Task DeviceMenuItem_RaisesToolbarItemClickedWithItsId()
    {
        // Loose mode would answer initialize with false; here it answers true, and the test waits
        // for the bottom toolbar to render before clicking in it.
        JSInterop.Setup<bool>(Fn + "initialize", _ => true).SetResult(true);
        var clicked = new List<string>();
        EditorWithEvents(e => e.Add(x => x.ToolbarItemClicked, (ClickEventArgs args) => clicked.Add(args.Item.Id)));
        cut.WaitForElement(".e-ie-bottom-toolbar");

        await Click(".e-ie-bottom-toolbar [data-item-id=basicFilter] button.e-dropdown-btn");
        await Click(".e-ie-bottom-toolbar li[data-menu-item=chrome]");
        await Click(".e-ie-bottom-toolbar [data-item-id=transform] button.e-dropdown-btn");
        await Click(".e-ie-bottom-toolbar li[data-menu-item=rotateLeft]");

        // The event carries the menu item's data-menu-item id, not the id of the dropdown it sits
        // in.
        Assert.Equal(new[] { "chrome", "rotateLeft" }, clicked);
    }

    [Fact]
    public void ToolbarTemplate_ReplacesTheToolbar()
    {
        // The template is given as markup text through ImageEditorTemplates.
        Editor(p => p.AddChildContent<ImageEditorTemplates>(t => t.Add(x => x.ToolbarTemplate, "<div class=\"host-toolbar\">Mine</div>")));

        Assert.Equal("Mine", cut.Find(".host-toolbar").TextContent);
        Assert.Empty(cut.FindAll(Main));
        // With a template in place, the main toolbar is not rendered and toolbarCreated is never
        // called.
        Assert.Empty(Calls("toolbarCreated"));
    }
}
