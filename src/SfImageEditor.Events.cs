/*
 * Passes image editor UI events to optional user handlers held in Delegates, and drives the
 * JavaScript side through base.InvokeMethod. When an annotation menu item is chosen, the code
 * builds a default contextual toolbar list for that shape kind. It lets a ToolbarUpdating handler
 * edit the list or cancel, registers the list with AddContextualToolbarItem, then asks the script
 * to start drawing. Quick access toolbar clicks reach the script first and the user handler
 * second. The finetune, filter, frame, resize and pan methods hand their argument object to the
 * matching handler and return that same object, so the caller can read back any fields the handler
 * changed.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.SplitButtons;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syncfusion.Blazor.ImageEditor
{
    /// <summary>
    /// The ImageEditor control allows you to crop, zoom, rotate, flip, and add shapes and annotations to an image.
    /// <para>Also, the Image Editor control supports the UI features, API, accessibility and more.</para>
    /// </summary>
    public partial class SfImageEditor : SfBaseComponent
    {
        /// <summary>
        /// All four branches follow the same steps: build the args only when a ToolbarUpdating
        /// handler exists, await it, register its final item list, then call drawShape unless
        /// Cancel was set. Only the default list and the ToolbarType differ per branch.
        /// </summary>
        private async Task OnMenuSelected(MenuEventArgs args)
        {
            // The icon is stored before any cancel check, so it changes even when the handler
            // later cancels drawing.
            annotationIcon = args.Item.IconCss;
            if (args.Item.Id == "arrow")
            {
                // These labels are set only for the arrow item, so other items leave the previous
                // values in place. GetText returning null falls back to the English defaults.
                arrowStartContent = Localizer.GetText("ImageEditor_ArrowStartContent") ?? "None";
                arrowEndContent = Localizer.GetText("ImageEditor_ArrowEndContent") ?? "Arrow Solid";
            }

            // The item Id picks the default toolbar list. Pen, image and text have their own
            // cases. Every other Id, including line, path and arrow, uses the default case.
            switch (args.Item.Id)
            {
                case "pen":
                    ToolbarEventArgs penToolbarArgs = null;
                    // Without a handler no args object is built, so AddContextualToolbarItem is
                    // never called for this selection and drawing starts with no registered items.
                    if (Delegates != null && Delegates.ToolbarUpdating.HasDelegate)
                    {
                        penToolbarArgs = new ToolbarEventArgs() { Cancel = false, ToolbarType = ShapeType.FreehandDraw };
                        penToolbarArgs.ToolbarItems = new List<ImageEditorToolbarItemModel>()
                        {
                            new ImageEditorToolbarItemModel(){ Name = "StrokeColor" },
                            new ImageEditorToolbarItemModel(){ Name = "StrokeWidth" },
                            new ImageEditorToolbarItemModel(){ Name = "Duplicate" },
                            new ImageEditorToolbarItemModel(){ Name = "Remove" }
                        };
                        // The handler is awaited before registration, so whatever it leaves in
                        // ToolbarItems (added, removed or reordered entries, or a replaced list)
                        // is what gets registered.
                        await Delegates.ToolbarUpdating.InvokeAsync(penToolbarArgs);
                        // The list is registered under the menu item Id, the same Id that
                        // drawShape receives below.
                        AddContextualToolbarItem(args.Item.Id, penToolbarArgs.ToolbarItems);
                    }
                    // Drawing goes ahead when no ToolbarUpdating handler exists (penToolbarArgs stays
                    // null) or when the handler left Cancel false. Setting Cancel to true stops
                    // the pen from starting at all, not just its toolbar.
                    if (penToolbarArgs == null || !penToolbarArgs.Cancel)
                        await base.InvokeMethod("sfBlazor.ImageEditor.drawShape", new object[] { dataId, args.Item.Id, customToolbarItem });
                    break;
                case "image":
                    ToolbarEventArgs imageToolbarArgs = null;
                    if (Delegates != null && Delegates.ToolbarUpdating.HasDelegate)
                    {
                        // Image gets the widest default list, seven items, covering rotation,
                        // flipping and transparency in addition to Duplicate and Remove.
                        imageToolbarArgs = new ToolbarEventArgs() { Cancel = false, ToolbarType = ShapeType.Image };
                        imageToolbarArgs.ToolbarItems = new List<ImageEditorToolbarItemModel>() {
                            new ImageEditorToolbarItemModel(){ Name = "RotateLeft" },
                            new ImageEditorToolbarItemModel(){ Name = "RotateRight" },
                            new ImageEditorToolbarItemModel(){ Name = "HorizontalFlip" },
                            new ImageEditorToolbarItemModel(){ Name = "VerticalFlip" },
                            new ImageEditorToolbarItemModel(){ Name = "Transparency" },
                            new ImageEditorToolbarItemModel(){ Name = "Duplicate" },
                            new ImageEditorToolbarItemModel(){ Name = "Remove" }
                        };
                        await Delegates.ToolbarUpdating.InvokeAsync(imageToolbarArgs);
                        AddContextualToolbarItem(args.Item.Id, imageToolbarArgs.ToolbarItems);
                    }
                    if (imageToolbarArgs == null || !imageToolbarArgs.Cancel)
                        await base.InvokeMethod("sfBlazor.ImageEditor.drawShape", new object[] { dataId, args.Item.Id, customToolbarItem });
                    break;
                case "text":
                    ToolbarEventArgs textToolbarArgs = null;
                    if (Delegates != null && Delegates.ToolbarUpdating.HasDelegate)
                    {
                        // Text is the only kind whose default list ends with a "Text" entry after
                        // Duplicate and Remove, eight items in all.
                        textToolbarArgs = new ToolbarEventArgs() { Cancel = false, ToolbarType = ShapeType.Text };
                        textToolbarArgs.ToolbarItems = new List<ImageEditorToolbarItemModel>() {
                            new ImageEditorToolbarItemModel(){ Name = "FontFamily" },
                            new ImageEditorToolbarItemModel(){ Name = "FontSize" },
                            new ImageEditorToolbarItemModel(){ Name = "FontColor" },
                            new ImageEditorToolbarItemModel(){ Name = "Bold" },
                            new ImageEditorToolbarItemModel(){ Name = "Italic" },
                            new ImageEditorToolbarItemModel(){ Name = "Duplicate" },
                            new ImageEditorToolbarItemModel(){ Name = "Remove" },
                            new ImageEditorToolbarItemModel(){ Name = "Text" }
                        };
                        await Delegates.ToolbarUpdating.InvokeAsync(textToolbarArgs);
                        AddContextualToolbarItem(args.Item.Id, textToolbarArgs.ToolbarItems);
                    }
                    if (textToolbarArgs == null || !textToolbarArgs.Cancel)
                        await base.InvokeMethod("sfBlazor.ImageEditor.drawShape", new object[] { dataId, args.Item.Id, customToolbarItem });
                    break;
                default:
                    // This case serves every Id not matched above, so new shape Ids fall through
                    // to it by default.
                    ToolbarEventArgs shapeToolbarArgs = null;
                    if (Delegates != null && Delegates.ToolbarUpdating.HasDelegate)
                    {
                        // Unlike the fixed types in the other cases, the type here comes from
                        // GetShapeType, mapped from the item Id.
                        shapeToolbarArgs = new ToolbarEventArgs() { Cancel = false, ToolbarType = GetShapeType(args.Item.Id) };
                        // This five-item list, with FillColor first, is the default for filled
                        // shapes. The two checks below may replace it before the handler sees it.
                        shapeToolbarArgs.ToolbarItems = new List<ImageEditorToolbarItemModel>() {
                            new ImageEditorToolbarItemModel(){ Name = "FillColor" },
                            new ImageEditorToolbarItemModel(){ Name = "StrokeColor" },
                            new ImageEditorToolbarItemModel(){ Name = "StrokeWidth" },
                            new ImageEditorToolbarItemModel(){ Name = "Duplicate" },
                            new ImageEditorToolbarItemModel(){ Name = "Remove" }
                        };
                        // Line and path drop FillColor, which leaves four items: StrokeColor,
                        // StrokeWidth, Duplicate, Remove.
                        if (args.Item.Id == "line" || args.Item.Id == "path")
                        {
                            shapeToolbarArgs.ToolbarItems = new List<ImageEditorToolbarItemModel>() {
                            new ImageEditorToolbarItemModel(){ Name = "StrokeColor" },
                            new ImageEditorToolbarItemModel(){ Name = "StrokeWidth" },
                            new ImageEditorToolbarItemModel(){ Name = "Duplicate" },
                            new ImageEditorToolbarItemModel(){ Name = "Remove" }
                            };
                        }
                        // Arrow keeps the stroke items and adds Start and End between StrokeWidth
                        // and Duplicate, giving six items. This is the case where the labels set
                        // at the top were filled in.
                        if (args.Item.Id == "arrow")
                        {
                            shapeToolbarArgs.ToolbarItems = new List<ImageEditorToolbarItemModel>() {
                            new ImageEditorToolbarItemModel(){ Name = "StrokeColor" },
                            new ImageEditorToolbarItemModel(){ Name = "StrokeWidth" },
                            new ImageEditorToolbarItemModel(){ Name = "Start" },
                            new ImageEditorToolbarItemModel(){ Name = "End" },
                            new ImageEditorToolbarItemModel(){ Name = "Duplicate" },
                            new ImageEditorToolbarItemModel(){ Name = "Remove" }
                            };
                        }
                        await Delegates.ToolbarUpdating.InvokeAsync(shapeToolbarArgs);
                        AddContextualToolbarItem(args.Item.Id, shapeToolbarArgs.ToolbarItems);
                    }
                    // As in the other branches, a missing handler leaves shapeToolbarArgs null and
                    // drawing proceeds.
                    if (shapeToolbarArgs == null || !shapeToolbarArgs.Cancel)
                        await base.InvokeMethod("sfBlazor.ImageEditor.drawShape", new object[] { dataId, args.Item.Id, customToolbarItem });
                    break;
            }
        }

        private async Task OnQuickAccessToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // The script call runs before the user handler, so the handler sees the state after
            // the click was processed. Nothing the handler sets on args can stop that call.
            await base.InvokeMethod("sfBlazor.ImageEditor.quickAccessToolbarClicked", new object[] { dataId, args.Item.Id });
            if (Delegates != null && Delegates.QuickAccessToolbarClicked.HasDelegate)
            {
                await Delegates.QuickAccessToolbarClicked.InvokeAsync(args);
            }
        }

        /// <summary>
        /// The same instance is returned whether or not a handler ran. With no handler the caller
        /// gets its own argument back unchanged.
        /// </summary>
        private async Task<FinetuneEventArgs> OnFinetuneValueChange(FinetuneEventArgs args)
        {
            if (Delegates != null && Delegates.FinetuneValueChanging.HasDelegate)
                await Delegates.FinetuneValueChanging.InvokeAsync(args);
            //Eventargs Returns
            return args;
        }

        /// <summary>
        /// This follows the same pattern as OnFinetuneValueChange: the caller reads the returned
        /// args to see what the ImageFiltering handler changed.
        /// </summary>
        private async Task<ImageFilterEventArgs> OnFilterChange(ImageFilterEventArgs args)
        {
            if (Delegates != null && Delegates.ImageFiltering.HasDelegate)
                await Delegates.ImageFiltering.InvokeAsync(args);
            //Eventargs Returns
            return args;
        }

        /// <summary>
        /// The FrameChanging handler edits args in place, and the returned reference carries those
        /// edits back.
        /// </summary>
        private async Task<FrameChangeEventArgs> OnFrameChange(FrameChangeEventArgs args)
        {
            if (Delegates != null && Delegates.FrameChanging.HasDelegate)
                await Delegates.FrameChanging.InvokeAsync(args);
            //Eventargs Returns
            return args;
        }

        /// <summary>
        /// Without an ImageResizing handler the args come back exactly as passed in.
        /// </summary>
        private async Task<ImageResizeEventArgs> OnResizeTriggerChange(ImageResizeEventArgs args)
        {
            if (Delegates != null && Delegates.ImageResizing.HasDelegate)
                await Delegates.ImageResizing.InvokeAsync(args);
            //Eventargs Returns
            return args;
        }

        /// <summary>
        /// The action string must match "OnPanStart" or "OnPanEnd" exactly, case included. Any
        /// other value, or a missing handler, returns args untouched. At most one handler runs per
        /// call.
        /// </summary>
        private async Task<PanEventArgs> OnPanTriggerChange(PanEventArgs args, string action)
        {
            if (Delegates != null && Delegates.OnPanStart.HasDelegate && action == "OnPanStart")
                await Delegates.OnPanStart.InvokeAsync(args);
            else if (Delegates != null && Delegates.OnPanEnd.HasDelegate && action == "OnPanEnd")
                await Delegates.OnPanEnd.InvokeAsync(args);
            //Eventargs Returns
            return args;
        }
    }
}
