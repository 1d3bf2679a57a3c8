/*
 * Connects the editor's dropdowns, color pickers, toolbars, slider and dialogs to the script-side
 * editor, and lets that script call back into the component. UI handlers record display state in
 * component fields, such as the current dropdown texts, color values and annotation icon, then
 * forward item ids to script functions keyed by dataId. The *Content strings are shared between
 * the Selected handlers, which store the picked text, the Open handlers, which find the item with
 * that text again, and UpdateColorValue, which sets them from script. The JSInvokable entries let
 * script open dialogs, push the selected annotation's stroke, fill and icon state, and raise host
 * events whose possibly changed args go back to the caller. Dialog closing relies on OkClicked
 * setting a flag that DialogClosed reads and then clears.
 */
using Microsoft.JSInterop;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.ImageEditor.Internal;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.SplitButtons;
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Text.Json;

namespace Syncfusion.Blazor.ImageEditor
{
    /// <summary>
    /// Represents the Blazor ImageEditor component that enables modifying the images with editing actions such as cropping, zooming, rotating and annotating with pen, shape and text, etc.
    /// </summary>
    public partial class SfImageEditor : SfBaseComponent
    {
        /// <summary>
        /// Looks up the item whose text equals arrowStartContent, as set by OnArrowStartSelected,
        /// ToolbarClicked or UpdateColorValue, and passes the popup element and that item's id to
        /// updateShapeStroke. If no item text matches, for example because the stored text is not
        /// one of the listed items, no script call is made.
        /// </summary>
        async Task OnArrowStartOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == arrowStartContent);
            if (item != null)
            {
                await InvokeMethod("sfBlazor.ImageEditor.updateShapeStroke", args.Element, item.Id, null);
            }
        }

        /// <summary>
        /// Same lookup as OnArrowStartOpen, but keyed on arrowEndContent for the arrow-end
        /// dropdown.
        /// </summary>
        async Task OnArrowEndOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == arrowEndContent);
            if (item != null)
            {
                await InvokeMethod("sfBlazor.ImageEditor.updateShapeStroke", args.Element, item.Id, null);
            }
        }

        /// <summary>
        /// Keyed on shapeStrokeContent, which OnBorderWidthSelected and UpdateColorValue both
        /// write, so this dropdown opens on whichever width was set last from either side.
        /// </summary>
        async Task OnLineStrokeOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == shapeStrokeContent);
            if (item != null)
            {
                await InvokeMethod("sfBlazor.ImageEditor.updateShapeStroke", args.Element, item.Id, null);
            }
        }

        async Task OnBorderWidthSelected(MenuEventArgs args)
        {
            // The text is stored before the script call so the next OnLineStrokeOpen can find this
            // item by text.
            shapeStrokeContent = args.Item.Text;
            await InvokeMethod("sfBlazor.ImageEditor.updateStrokeWidth", dataId, args.Item.Id);
        }

        async Task OnArrowStartSelected(MenuEventArgs args)
        {
            arrowStartContent = args.Item.Text;
            // The literal "startArrow" tells updateArrow which end to change. OnArrowEndSelected
            // sends "endArrow" through the same function.
            await InvokeMethod("sfBlazor.ImageEditor.updateArrow", dataId, "startArrow", args.Item.Id);
        }

        async Task OnArrowEndSelected(MenuEventArgs args)
        {
            arrowEndContent = args.Item.Text;
            await InvokeMethod("sfBlazor.ImageEditor.updateArrow", dataId, "endArrow", args.Item.Id);
        }

        async Task ShapeFillColorChanged(ColorPickerEventArgs args)
        {
            // Script is updated before the field changes. This handler passes the imageEditor
            // reference, while the stroke handlers below pass a CSS selector for their own toolbar
            // item.
            await InvokeMethod("sfBlazor.ImageEditor.updateFillColor", dataId, imageEditor, args.CurrentValue.Hex);
            fillColorValue = args.CurrentValue.Hex;
            // Toggle flips the open state of the fill dropdown that hosts the picker.
            fillColorDropdownButton.CustomDropdownButton.Toggle();
        }

        async Task ShapeStrokeColorChanged(ColorPickerEventArgs args)
        {
            // Shape, pen and line stroke pickers all write the single strokeColorValue field, so
            // it holds the last stroke color picked in any of them.
            await InvokeMethod("sfBlazor.ImageEditor.updateStrokeColor", dataId, ".e-ie-toolbar-e-shape-color", args.CurrentValue.Hex);
            strokeColorValue = args.CurrentValue.Hex;
            strokeColorDropdownButton.CustomDropdownButton.Toggle();
        }

        async Task PenStrokeColorChanged(ColorPickerEventArgs args)
        {
            // Pen strokes go through updatePenStrokeColor instead of updateStrokeColor, which the
            // shape and line handlers share.
            await InvokeMethod("sfBlazor.ImageEditor.updatePenStrokeColor", dataId, ".e-ie-toolbar-e-pen-color", args.CurrentValue.Hex);
            strokeColorValue = args.CurrentValue.Hex;
            penColorDropdownButton.CustomDropdownButton.Toggle();
        }

        async Task LineStrokeColorChanged(ColorPickerEventArgs args)
        {
            // Same as ShapeStrokeColorChanged, with the line toolbar selector and the line
            // dropdown.
            await InvokeMethod("sfBlazor.ImageEditor.updateStrokeColor", dataId, ".e-ie-toolbar-e-line-color", args.CurrentValue.Hex);
            strokeColorValue = args.CurrentValue.Hex;
            lineColorDropdownButton.CustomDropdownButton.Toggle();
        }

        /// <summary>
        /// Serves six frame dropdowns by type. Each type is matched against its own stored content
        /// field, then the matched item is passed to updateShapeStroke the same way
        /// OnArrowStartOpen does.
        /// </summary>
        async Task OnFrameDDBOpen(OpenCloseMenuEventArgs args,string type)
        {
            // For a type that is none of the six cases, item keeps this new instance. It passes
            // the null check, so the call still goes out with that instance's Id.
            DropDownMenuItem item = new DropDownMenuItem();
            switch (type)
            {
                case "size":
                    item = args.Items.FirstOrDefault(item => item.Text == frameSizeContent);
                    break;
                case "inset":
                    item = args.Items.FirstOrDefault(item => item.Text == frameInsetContent);
                    break;
                case "offset":
                    item = args.Items.FirstOrDefault(item => item.Text == frameOffsetContent);
                    break;
                case "radius":
                    item = args.Items.FirstOrDefault(item => item.Text == frameRadiusContent);
                    break;
                case "amount":
                    item = args.Items.FirstOrDefault(item => item.Text == frameAmountContent);
                    break;
                case "border":
                    item = args.Items.FirstOrDefault(item => item.Text == frameBorderContent);
                    break;
            }
            if (item != null)
            {
                await InvokeMethod("sfBlazor.ImageEditor.updateShapeStroke", args.Element, item.Id, null);
            }
        }

        /// <summary>
        /// Stores the picked text in the field for this type so OnFrameDDBOpen can find it again.
        /// An unknown type updates no field but still calls updateFrameValue with that type.
        /// </summary>
        async Task OnFrameItemSelected(MenuEventArgs args,string type)
        {
            switch (type)
            {
                case "size":
                    frameSizeContent = args.Item.Text;
                    break;
                case "inset":
                    frameInsetContent = args.Item.Text;
                    break;
                case "offset":
                    frameOffsetContent = args.Item.Text;
                    break;
                case "radius":
                    frameRadiusContent = args.Item.Text;
                    break;
                case "amount":
                    frameAmountContent = args.Item.Text;
                    break;
                case "border":
                    frameBorderContent = args.Item.Text;
                    break;
            }
            await InvokeMethod("sfBlazor.ImageEditor.updateFrameValue", dataId, type, args.Item.Id);
        }

        async Task FrameColorChanged(ColorPickerEventArgs args, string type)
        {
            // Every type goes to the same script function. Locally, only "color" updates the frame
            // color. Any other type, such as a gradient value, is stored in frameGradientValue and
            // toggles the gradient dropdown.
            await InvokeMethod("sfBlazor.ImageEditor.updateFrameColor", dataId, imageEditor, args.CurrentValue.Hex, type);
            if (type == "color")
            {
                frameColorValue = args.CurrentValue.Hex;
                frameColorDropdownButton.CustomDropdownButton.Toggle();
            }
            else
            {
                frameGradientValue = args.CurrentValue.Hex;
                frameGradientDropdownButton.CustomDropdownButton.Toggle();
            }
        }

        async Task ShapeFillColorOpen(OpenCloseMenuEventArgs args, string type)
        {
            // Acts only while the matching stored color is null or empty, for example before any
            // fill has been picked. Types other than "fillColor" and "gradientColor" never satisfy
            // the condition.
            if ((string.IsNullOrEmpty(fillColorValue) && type == "fillColor") || (string.IsNullOrEmpty(frameGradientValue) && type == "gradientColor"))
            {
                string colorType;
                if (type == "fillColor")
                    colorType = "_shapeFillColor";
                else
                    colorType = "_frameGradientColor";
                // The element id is the component ID plus a suffix. For example, ID "editor1" with
                // fillColor gives "editor1_shapeFillColor".
                await InvokeMethod("sfBlazor.ImageEditor.selFillColor", ID + colorType, args.Element);
            }
        }

        async Task CanvasToolbarCreated()
        {
            await InvokeMethod("sfBlazor.ImageEditor.canvasToolbarCreated", dataId);
        }

        async Task ToolbarClicked(ClickEventArgs args)
        {
            // Clearing the flag before the script call means an OK from an earlier dialog is not
            // reported as an OK for a dialog the save may open.
            if (args.Item.Id == "save")
            {
                isDialogOkBtnClicked = false;
            }
            // The script call finishes before the icon and label fields change. StateHasChanged at
            // the end re-renders with the new values.
            await InvokeMethod("sfBlazor.ImageEditor.toolbarClicked", dataId, args.Item.Id);
            if (args.Item.Id == "shape")
            {
                annotationIcon = "e-icons e-rectangle";
            }
            else if (args.Item.Id == "pen")
            {
                annotationIcon = "e-icons e-free-pen";
            }
            else if (args.Item.Id == "line")
            {
                annotationIcon = "e-icons e-line";
            }
            else if (args.Item.Id == "arrow")
            {
                annotationIcon = "e-icons e-arrow-right-up";
                // Choosing the arrow tool resets both arrow labels to their localized defaults,
                // with English fallbacks when GetText returns null.
                arrowStartContent = Localizer.GetText("ImageEditor_ArrowStartNoneText") ?? "None";
                arrowEndContent = Localizer.GetText("ImageEditor_ArrowEndText") ?? "Arrow Solid";
            }
            else if (args.Item.Id == "path")
            {
                annotationIcon = "e-icons e-critical-path";
            }
            else if (args.Item.Id == "text")
            {
                // Choosing text resets the font name and size buttons to their placeholder labels.
                fontFamilyContent = Localizer.GetText("ImageEditor_FontFamilyButtonText") ?? "Font Name";
                fontSizeContent = Localizer.GetText("ImageEditor_FontSizeButtonText") ?? "Font Size";
                annotationIcon = "e-icons e-add-text";
            }
            else if (args.Item.Id == "image")
            {
                annotationIcon = "e-icons e-image";
            }
            // Ids not listed above leave annotationIcon unchanged but still trigger a re-render.
            StateHasChanged();
        }

        /// <summary>
        /// Prepares the slider for one adjustment: it sets the label, reads the current value from
        /// script, and picks the range. Ids outside the listed set are ignored.
        /// </summary>
        async Task ProcessFinetune(ItemModel item)
        {
            if (item.Id == "finetune" || item.Id == "brightness" || item.Id == "contrast" || item.Id == "hue" || item.Id == "saturation" || item.Id == "opacity" || item.Id == "blur" || item.Id == "exposure" || item.Id == "transparency")
            {
                if (item.Id == "finetune")
                {
                    // This rewrites the Id on the caller's item object, so "finetune" opens
                    // brightness and anyone holding that item afterwards sees "brightness".
                    item.Id = "brightness";
                    sliderLabel = Localizer.GetText("ImageEditor_SliderLabel") ?? "Brightness";
                }
                else
                {
                    // For any other adjustment the label is the item's tooltip. SliderValueChanged
                    // later sends this label to script to say which adjustment is being changed.
                    sliderLabel = item.TooltipText;
                }
                // The value is read for the resolved id, after the finetune rewrite, so it is the
                // brightness value when "finetune" was clicked.
                sliderValue = await InvokeMethod<int>("sfBlazor.ImageEditor.getSliderValue", false, dataId, item.Id);
                switch (item.Id)
                {
                    case "brightness" :
                    case "finetune" :
                        // Brightness always gets the localized label, even when it was chosen
                        // directly and its tooltip was set as the label above.
                        sliderLabel = Localizer.GetText("ImageEditor_SliderLabel") ?? "Brightness";
                        // Each case uses the range from FinetuneSettings when both it and that
                        // adjustment's entry are set. Otherwise it falls back to a fixed range:
                        // -100 to 100 for brightness, contrast, saturation and exposure, and 0 to
                        // 100 for hue, opacity, transparency and blur. For example, hue with no
                        // settings gives min 0 and max 100.
                        if (FinetuneSettings != null && FinetuneSettings.Brightness != null)
                        {
                            sliderMax = FinetuneSettings.Brightness.Max;
                            sliderMin = FinetuneSettings.Brightness.Min;
                        }
                        else
                        {
                            sliderMax = 100;
                            sliderMin = -100;
                        }
                        break;
                    case "contrast":
                        if (FinetuneSettings != null && FinetuneSettings.Contrast != null)
                        {
                            sliderMax = FinetuneSettings.Contrast.Max;
                            sliderMin = FinetuneSettings.Contrast.Min;
                        }
                        else
                        {
                            sliderMax = 100;
                            sliderMin = -100;
                        }
                        break;
                    case "hue":
                        if (FinetuneSettings != null && FinetuneSettings.Hue != null)
                        {
                            sliderMax = FinetuneSettings.Hue.Max;
                            sliderMin = FinetuneSettings.Hue.Min;
                        }
                        else
                        {
                            sliderMax = 100;
                            sliderMin = 0;
                        }
                        break;
                    case "saturation" :
                        if (FinetuneSettings != null && FinetuneSettings.Saturation != null)
                        {
                            sliderMax = FinetuneSettings.Saturation.Max;
                            sliderMin = FinetuneSettings.Saturation.Min;
                        }
                        else
                        {
                            sliderMax = 100;
                            sliderMin = -100;
                        }
                        break;
                    case "opacity":
                    // Transparency has no settings entry of its own and uses the Opacity range.
                    case "transparency":
                        if (FinetuneSettings != null && FinetuneSettings.Opacity != null)
                        {
                            sliderMax = FinetuneSettings.Opacity.Max;
                            sliderMin = FinetuneSettings.Opacity.Min;
                        }
                        else
                        {
                            sliderMax = 100;
                            sliderMin = 0;
                        }
                        break;
                    case "blur":
                        if (FinetuneSettings != null && FinetuneSettings.Blur != null)
                        {
                            sliderMax = FinetuneSettings.Blur.Max;
                            sliderMin = FinetuneSettings.Blur.Min;
                        }
                        else
                        {
                            sliderMax = 100;
                            sliderMin = 0;
                        }
                        break;
                    case "exposure":
                        if (FinetuneSettings != null && FinetuneSettings.Exposure != null)
                        {
                            sliderMax = FinetuneSettings.Exposure.Max;
                            sliderMin = FinetuneSettings.Exposure.Min;
                        }
                        else
                        {
                            sliderMax = 100;
                            sliderMin = -100;
                        }
                        break;
                }
            }
        }

        async Task QuickAccessToolbarClicked(ClickEventArgs args)
        {
            // Same save handling as ToolbarClicked, but this toolbar changes no local icon or
            // label state.
            if (args.Item.Id == "save")
            {
                isDialogOkBtnClicked = false;
            }
            await InvokeMethod("sfBlazor.ImageEditor.quickAccessToolbarClicked", dataId, args.Item.Id);
        }

        async Task ContextualToolbarClicked(ClickEventArgs args)
        {
            await InvokeMethod("sfBlazor.ImageEditor.contextualToolbarClicked", dataId, args.Item.Id);
        }

        async Task SliderValueChanged(SliderChangeEventArgs<int> args)
        {
            // The label set by ProcessFinetune is what identifies the adjustment here. If the
            // label and the slider fall out of step, the value goes to whichever adjustment the
            // label names.
            await InvokeMethod("sfBlazor.ImageEditor.updateSliderValue", dataId, sliderLabel, args.Value);
        }

        async Task OnResizeValChange(KeyboardEventArgs args, string type)
        {
            // Every key except the one whose code is "Enter" sends an aspectResize update, passing
            // type as an extra argument. The numpad Enter key reports a different code and is not
            // excluded.
            if (args.Code != "Enter")
            {
                await InvokeMethod("sfBlazor.ImageEditor.toolbarClicked", dataId, "aspectResize", type);
            }
        }

        void UnSupportedCancelClicked()
        {
            // Hides the unsupported-file dialog. No script call is made.
            isUnSupportedDialogVisible = false;
        }

        void CancelClicked()
        {
            // Leaves isDialogOkBtnClicked false, so DialogClosed reports a close rather than an
            // OK.
            isDialogVisible = false;
        }

        void OkClicked()
        {
            isDialogVisible = false;
            // DialogClosed reads this flag to choose between dlgBtnClick and dlgCloseBtnClick.
            isDialogOkBtnClicked = true;
        }

        async Task DialogClosed()
        {
            // For example, OK then close gives "dlgBtnClick", while Cancel or the close button
            // gives "dlgCloseBtnClick".
            string action = isDialogOkBtnClicked ? "dlgBtnClick" : "dlgCloseBtnClick";
            await InvokeMethod("sfBlazor.ImageEditor.updateDialog", dataId, action);
            isDialogVisible = false;
            // Both flags are cleared after reporting, so the next dialog starts with no OK
            // recorded.
            isDialogOkBtnClicked = false;
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateDialog(bool isConfirmDialog)
        {
            // true opens the confirm dialog and false opens the unsupported-file dialog.
            // StateHasChanged is needed because the call comes from script rather than from a
            // component event.
            if (isConfirmDialog)
            {
                isDialogVisible = true;
            }
            else
            {
                isUnSupportedDialogVisible = true;
            }
            StateHasChanged();
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateColorValue(string strokeColor, string fillColor, string strokeContent, string type, string startContent, string endContent)
        {
            // Both colors are assigned even when null, so a null from script clears the stored
            // value. A cleared value lets ShapeFillColorOpen ask script for the color again.
            strokeColorValue = strokeColor;
            fillColorValue = fillColor;
            // A null strokeContent leaves the stored stroke text as it is. Pen widths are kept
            // apart from the shape and line width text.
            if (strokeContent != null)
            {
                if (type == "pen")
                {
                    penStrokeContent = GetStrokeContent(strokeContent);
                }
                else
                {
                    shapeStrokeContent = GetStrokeContent(strokeContent);
                }
            }
            switch (type)
            {
                case "pen":
                    annotationIcon = "e-icons e-free-pen";
                    break;
                case "line":
                    annotationIcon = "e-icons e-line";
                    break;
                case "rectangle":
                    annotationIcon = "e-icons e-rectangle";
                    break;
                case "ellipse":
                    annotationIcon = "e-icons e-circle";
                    break;
                case "arrow":
                    annotationIcon = "e-icons e-arrow-right-up";
                    // Missing arrow texts fall back to "None" and "Arrow Solid" before they are
                    // mapped through GetArrowContent, which matches the defaults ToolbarClicked
                    // sets.
                    arrowStartContent = GetArrowContent(startContent ?? "None");
                    arrowEndContent = GetArrowContent(endContent ?? "Arrow Solid");
                    break;
                case "path":
                    annotationIcon = "e-icons e-critical-path";
                    break;
                case "text":
                    // For text, the start and end parameters carry the font family and size
                    // instead of arrow styles.
                    fontFamilyContent = startContent;
                    fontSizeContent = endContent;
                    annotationIcon = "e-icons e-add-text";
                    break;
                case "image":
                    annotationIcon = "e-icons e-image";
                    break;
            }
            // Types not listed leave annotationIcon unchanged, but the colors and stroke text
            // above still apply.
            StateHasChanged();
        }

        /// <summary>
        /// Script waits for the returned args, so changes that handlers make to them reach the
        /// script side. Each entry hands its action and args to the raiser of its kind, which
        /// raises the host event only for the action it checks; other actions return the args
        /// unchanged.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<ZoomEventArgs> ZoomEventAsync(string action, ZoomEventArgs args)
        {
            // The returned args go back to the script caller, so any changes a Zooming handler
            // makes reach the script side.
            return await OnZoom(action, args);
        }

        /// <summary>
        /// A click on the canvas, raised as Clicked for the "click" action.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<ImageEditorClickEventArgs> ClickEventAsync(string action, ImageEditorClickEventArgs args)
        {
            return await RaiseClickCallBack(action, args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<RotateEventArgs> RotateEventAsync(string action, RotateEventArgs args)
        {
            // Like the other entries, this passes the action and args to the rotate raiser and
            // returns what it returns.
            return await RotateEventAction(action, args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<FlipEventArgs> FlipEventAsync(string action, FlipEventArgs args)
        {
            return await RaiseFlipCallBack(action, args);
        }

        /// <summary>
        /// The pan start and end actions raise OnPanStart and OnPanEnd.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<PanEventArgs> PanEventAsync(string action, PanEventArgs args)
        {
            // The raiser takes args first and action second, the reverse of the other raisers.
            return await OnPanTriggerChange(args, action);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<CropEventArgs> CropEventAsync(string action, CropEventArgs args)
        {
            return await RaiseCropCallBack(action, args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<ShapeChangeEventArgs> ShapeEventAsync(string action, ShapeChangeEventArgs args)
        {
            return await ShapeChangeEventAction(action, args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<SelectionChangeEventArgs> SelectionEventAsync(string action, SelectionChangeEventArgs args)
        {
            return await SelectionChangeEventAction(action, args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<QuickAccessToolbarEventArgs> QuickAccessToolbarEventAsync(QuickAccessToolbarEventArgs args)
        {
            // Takes no action string, so the raiser gets only the args.
            return await QuickAccessToolbarOpeningAction(args);
        }

        /// <summary>
        /// The "FileOpened" action raises FileOpened. Nothing is returned.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task FileOpenEventAsync(string action, FileOpenEventArgs args)
        {
            await RaiseFileOpenCallBack(action, args);
        }

        /// <summary>
        /// The "BeforeSave" action raises Saving.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<SaveEventArgs> BeforeSaveEventAsync(string action, SaveEventArgs args)
        {
            return await RaiseBeforeSaveCallBack(action, args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<ImageFilterEventArgs> OnImageFilterEventAsync(ImageFilterEventArgs args)
        {
            // Takes no action string. The filter raiser gets only the args and its result is
            // returned to script.
            return await OnFilterChange(args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<FinetuneEventArgs> OnFinetuneValueChangeAsync(FinetuneEventArgs args)
        {
            // Returns whatever OnFinetuneValueChange gives back for these args.
            return await OnFinetuneValueChange(args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<ImageResizeEventArgs> OnImageResizingAsync(ImageResizeEventArgs args)
        {
            // Returns whatever OnResizeTriggerChange gives back for these args.
            return await OnResizeTriggerChange(args);
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task<FrameChangeEventArgs> OnFrameChangingAsync(FrameChangeEventArgs args)
        {
            // Returns whatever OnFrameChange gives back for these args.
            return await OnFrameChange(args);
        }

        internal override void ComponentDispose()
        {
            // When IsRendered is false, neither the destroy call nor the attribute clearing runs.
            if (IsRendered)
            {
                // Dispose cannot await, so the destroy call is started and not awaited. The
                // continuation raises Destroyed and observes the task, so a failing script call is
                // not left unobserved during teardown.
                InvokeMethod("sfBlazor.ImageEditor.destroy", dataId).ContinueWith(InvokeDestroyed, TaskScheduler.Current);
                // HtmlAttributes stays null when the component received no unmatched attributes,
                // which is why it is checked before clearing.
                if (HtmlAttributes != null)
                {
                    HtmlAttributes.Clear();
                }
            }
        }

        /// <summary>
        /// Gets or sets the child content of the component.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Gets or sets the CSS class names applied to the component.
        /// </summary>
        [Parameter]
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets the items shown in the toolbar.
        /// </summary>
        [Parameter]
        public List<ImageEditorToolbarItemModel> Toolbar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the component is read-only.
        /// </summary>
        [Parameter]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the additional HTML attributes applied to the root element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<string, object> HtmlAttributes { get; set; }
    }
}
