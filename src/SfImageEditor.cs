/*
 * Sets up a Blazor image editor component whose editing work happens in a JavaScript module, and
 * keeps that module in step with the component's parameters. OnInitializedAsync builds the
 * dropdown item lists and the default quick access toolbar, using localized text with English
 * fallbacks. It also copies the starting parameter values into private shadow fields and works out
 * the overlay class and opacity. OnAfterScriptRendered collects the settings into one attribute
 * dictionary and calls sfBlazor.ImageEditor.initialize with the element reference, event delegates
 * and a .NET object reference. After that, each OnParametersSetAsync compares parameters with the
 * shadow fields and sends every changed one to sfBlazor.ImageEditor.onPropertyChanged, keyed by
 * dataId.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components.Web;
using System.Drawing;
using System.Text.Json;
using System.Dynamic;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Syncfusion.Blazor.ImageEditor.Internal;

namespace Syncfusion.Blazor.ImageEditor
{
    /// <summary>
    /// Image Editor is used to edit the provided image.
    /// </summary>
    public partial class SfImageEditor : SfBaseComponent
    {
        #region Injecting Members

        /// <summary>
        /// Supplies the labels for the dropdown items and content strings; each lookup falls back
        /// to an English literal when GetText returns null.
        /// </summary>
        [Inject] private ISyncfusionStringLocalizer Localizer { get; set; }

        #endregion

        #region Parameters

        /// <summary>
        /// Sent to the JavaScript side once, as an argument of the initialize call in
        /// OnAfterScriptRendered.
        /// </summary>
        internal ImageEditorEvents Delegates = new ImageEditorEvents();

        /// <summary>
        /// These three settings objects go to JavaScript only inside the initialization attributes;
        /// the parameter-change switch has no case for them.
        /// </summary>
        internal ImageEditorFinetuneSettings FinetuneSettings { get; set; }
        internal ImageEditorZoomSettings ZoomSettings { get; set; }
        internal ImageEditorSelectionSettings SelectionSettings { get; set; }

        #region IsDevice

        /// <summary>
        /// Holds the boolean returned by the JavaScript initialize call; a true value triggers one
        /// extra render.
        /// </summary>
        private bool IsDevice;

        #endregion

        #region Dropdownbutton

        private ImageEditorDropdownButton fillColorDropdownButton;
        private ImageEditorDropdownButton strokeColorDropdownButton;
        private ImageEditorDropdownButton penColorDropdownButton;
        private ImageEditorDropdownButton lineColorDropdownButton;
        private ImageEditorDropdownButton fontColorDropdownButton;
        private ImageEditorDropdownButton frameColorDropdownButton;
        private ImageEditorDropdownButton frameGradientDropdownButton;
        /// <summary>
        /// Built in OnInitializedAsync as fixed lists of ID/Text pairs, with localized text where a
        /// resource key exists.
        /// </summary>
        private List<ImageEditorDropdownItem> cropToolbarItem;
        private List<ImageEditorDropdownItem> annotationToolbarItem;
        private List<ImageEditorDropdownItem> shapeToolbarItem;
        private List<ImageEditorDropdownItem> fontFamilyToolbarItem;
        private List<ImageEditorDropdownItem> fontSizeToolbarItem;
        private List<ImageEditorDropdownItem> saveToolbarItem;
        private List<ImageEditorDropdownItem> arrowToolbarItem;
        private List<ImageEditorDropdownItem> frameSizeToolbarItem;
        private List<ImageEditorDropdownItem> frameRadiusToolbarItem;
        private List<ImageEditorDropdownItem> frameAmountToolbarItem;
        private List<ImageEditorDropdownItem> frameBorderToolbarItem;

        #endregion

        #region overrided property
        /// <summary>
        /// Shadow copies of the public parameters; OnParametersSetAsync compares each parameter
        /// against its copy to find which ones changed.
        /// </summary>
        string cssClass;
        bool enabled;
        string height;
        Theme theme;
        string width;
        bool allowUndoRedo;
        bool isReadOnly;
        bool showQuickAccessToolbar;
        List<ImageEditorToolbarItemModel> toolbar;

        #endregion

        /// <summary>
        /// Reference to the rendered root element, passed to JavaScript so the script can attach to
        /// it.
        /// </summary>
        ElementReference imageEditor;

        /// <summary>
        /// When its QuickAccessToolbarTemplate is set, initialization sends a marker attribute so
        /// the script side knows a template exists.
        /// </summary>
        internal ImageEditorTemplates ImageEditorTemplate;

        /// <summary>
        /// Starts as the localized X-Small stroke text and is passed through GetStrokeContent on
        /// every parameter set.
        /// </summary>
        internal string shapeStrokeContent;

        internal string penStrokeContent;

        internal string fontFamilyContent;

        internal string sliderLabel;

        /// <summary>
        /// Both crop strings start from the same localized Custom text in OnInitializedAsync.
        /// </summary>
        internal string cropSelectionContent;

        internal string previousCropSelectionContent;

        internal string annotationIcon;

        internal string arrowStartContent;

        internal string arrowEndContent;

        internal List<string> customToolbarItem;

        internal bool isDialogVisible;

        internal bool isDialogOkBtnClicked;

        internal bool isFilterBtnClicked;

        internal bool isUnSupportedDialogVisible;

        /// <summary>
        /// Defaults to five entries: both flips, Clone, Delete and EditText.
        /// </summary>
        private List<ImageEditorToolbarItemModel> QuickAccessToolbar;

        #endregion


        #region Methods

        /// <summary>
        /// This method is acting as OnChange method for all the properties that are present in this component.
        /// </summary>
        /// <returns></returns>
        protected override async Task OnParametersSetAsync()
        {
            // The base class runs first, so its parameter handling is done before the change
            // comparison below.
            await base.OnParametersSetAsync();

            // Runs on every parameter set, changed or not; the current value is passed in and the
            // result replaces it.
            shapeStrokeContent = GetStrokeContent(shapeStrokeContent);

            // Each call gets the property name, the incoming parameter and the shadow value; its
            // result is stored back so the next parameter set compares against it.
            cssClass = NotifyPropertyChanges("CssClass", CssClass, cssClass);
            enabled = NotifyPropertyChanges("Enabled", Enabled, enabled);
            height = NotifyPropertyChanges("Height", Height, height);
            theme = NotifyPropertyChanges("Theme", Theme, theme);
            width = NotifyPropertyChanges("Width", Width, width);
            allowUndoRedo = NotifyPropertyChanges("AllowUndoRedo", AllowUndoRedo, allowUndoRedo);
            isReadOnly = NotifyPropertyChanges("IsReadOnly", IsReadOnly, isReadOnly);
            toolbar = NotifyPropertyChanges("Toolbar", Toolbar, toolbar);
            showQuickAccessToolbar = NotifyPropertyChanges("ShowQuickAccessToolbar", ShowQuickAccessToolbar, showQuickAccessToolbar);

            // Keeps a copy of the changed names so the Toolbar check can run after the loop has
            // finished.
            List<string> keys = new List<string>();
            // When nothing changed, no JavaScript call is made at all.
            if (PropertyChanges.Count > 0)
            {
                foreach (var key in PropertyChanges.Keys)
                {
                    keys.Add(key);
                    switch (key)
                    {
                        case "CssClass":
                            // Every case sends the same shape of payload: the instance dataId, the
                            // script-side property name in camelCase, and the new value.
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "cssClass", CssClass});
                            break;
                        case "Enabled":
                            // Disabled and read-only states both add e-overlay, and the opacity
                            // filter only dims the editor when disabled.
                            mainCls = Enabled && !IsReadOnly ? "e-image-editor e-control" : "e-image-editor e-control e-overlay";
                            mainDivOpacity = Enabled ? "none" : "opacity(0.5)";
                            // The script receives the Enabled value under the name "disabled", the
                            // same key used in the initialization attributes.
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "disabled", Enabled});
                            break;
                        case "Height":
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "height", Height });
                            break;
                        case "Theme":
                            // The enum goes across as its name string, matching how initialization
                            // sends it.
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "theme", Theme.ToString() });
                            break;
                        case "Width":
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "width", Width });
                            break;
                        case "AllowUndoRedo":
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "allowUndoRedo", AllowUndoRedo});
                            break;
                        case "IsReadOnly":
                            // The overlay stays while the editor is still disabled.
                            mainCls = IsReadOnly || !Enabled ? "e-image-editor e-control e-overlay" : "e-image-editor e-control";
                            // For example, with IsReadOnly true and Enabled true the overlay class
                            // is added, but mainDivOpacity stays "none" because only the Enabled
                            // case changes it.
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "isReadOnly", IsReadOnly});
                            break;
                        case "ShowQuickAccessToolbar":
                            await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "showQuickAccessToolbar", ShowQuickAccessToolbar});
                            break;
                    }
                }
                // Toolbar has no case in the switch; it is handled here, after every other changed
                // key has been sent.
                if (keys.IndexOf("Toolbar") > -1)
                {
                    // Rebuilds the custom toolbar data from the new Toolbar parameter before the
                    // script is told about the change.
                    SetCustomToolbarItem();
                    // Only the Toolbar key is removed here; the other handled keys stay in
                    // PropertyChanges.
                    PropertyChanges.Remove("Toolbar");
                    await Task.Delay(100);
                    // Unlike the other properties, only the name "toolbar" is sent, with no value,
                    // and the call comes after a 100 ms await.
                    await this.InvokeMethod("sfBlazor.ImageEditor.onPropertyChanged", new object[] { dataId, "toolbar" });
                }
            }
        }


        #endregion

        #region BaseMethods

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            // The dictionary must exist before dataId is added; a caller-supplied dictionary is
            // reused rather than replaced.
            if (HtmlAttributes == null)
            {
                HtmlAttributes = new Dictionary<string, object>();
            }
            // Dictionary.Add throws if the caller's attributes already contain a "dataId" key.
            HtmlAttributes.Add("dataId", dataId);
            // Child toolbars get ids derived from the same dataId, for example "abc" becomes
            // "abc_main-toolbar", "abc_bottom-toolbar" and "abc_canvas-toolbar".
            toolbarAttributes.Add("dataId", dataId + "_main-toolbar");
            bottomToolbarAttributes.Add("dataId", dataId + "_bottom-toolbar");
            canvasToolbarAttributes.Add("dataId", dataId + "_canvas-toolbar");
            // Each localized value is looked up twice: once to test for null, and again to use it.
            sliderLabel = Localizer.GetText("ImageEditor_SliderLabel") != null ? Localizer.GetText("ImageEditor_SliderLabel") : "Brightness";
            shapeStrokeContent = Localizer.GetText("ImageEditor_ShapeStrokeXSmallText") != null ? Localizer.GetText("ImageEditor_ShapeStrokeXSmallText") : "X-Small";
            penStrokeContent = Localizer.GetText("ImageEditor_ShapeStrokeSmallText") != null ? Localizer.GetText("ImageEditor_ShapeStrokeSmallText") : "Small";
            // A fixed string rather than a localized one; it matches the text of the first font
            // family item.
            fontFamilyContent = "Arial";
            arrowStartContent = Localizer.GetText("ImageEditor_ArrowStartContent") != null ? Localizer.GetText("ImageEditor_ArrowStartContent") : "None";
            arrowEndContent = Localizer.GetText("ImageEditor_ArrowEndContent") != null ? Localizer.GetText("ImageEditor_ArrowEndContent") : "Arrow Solid";
            // The current and previous crop selections start out equal, both set to the Custom
            // label.
            cropSelectionContent = previousCropSelectionContent = Localizer.GetText("ImageEditor_CropCustomText") != null ? Localizer.GetText("ImageEditor_CropCustomText") : "Custom";
            // Runs at initialization as well as whenever Toolbar changes later.
            SetCustomToolbarItem();
            // Stroke widths use IDs "1" to "5"; shapeStrokeContent starts at item 1's text and
            // penStrokeContent at item 2's.
            shapeToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "1", Text = Localizer.GetText("ImageEditor_ShapeStrokeXSmallText") != null ? Localizer.GetText("ImageEditor_ShapeStrokeXSmallText") : "X-Small"},
                new ImageEditorDropdownItem() { ID = "2", Text = Localizer.GetText("ImageEditor_ShapeStrokeSmallText") != null ? Localizer.GetText("ImageEditor_ShapeStrokeSmallText") : "Small" },
                new ImageEditorDropdownItem() { ID = "3", Text = Localizer.GetText("ImageEditor_ShapeStrokeMediumText") != null ? Localizer.GetText("ImageEditor_ShapeStrokeMediumText") : "Medium"  },
                new ImageEditorDropdownItem() { ID = "4", Text = Localizer.GetText("ImageEditor_ShapeStrokeLargeText") != null ? Localizer.GetText("ImageEditor_ShapeStrokeLargeText") : "Large" },
                new ImageEditorDropdownItem() { ID = "5", Text = Localizer.GetText("ImageEditor_ShapeStrokeXLargeText") != null ? Localizer.GetText("ImageEditor_ShapeStrokeXLargeText") : "X-Large" }
            };
            fontFamilyToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "arial", Text = "Arial"},
                new ImageEditorDropdownItem() { ID = "calibri", Text = "Calibri" },
                new ImageEditorDropdownItem() { ID = "georgia", Text = "Georgia"  },
                new ImageEditorDropdownItem() { ID = "roboto", Text = "Roboto" },
                new ImageEditorDropdownItem() { ID = "tahamo", Text = "Tahoma"}
            };
            // Font size items run from 1 to 10, with ID and Text equal.
            fontSizeToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "1", Text = "1"},
                new ImageEditorDropdownItem() { ID = "2", Text = "2" },
                new ImageEditorDropdownItem() { ID = "3", Text = "3"  },
                new ImageEditorDropdownItem() { ID = "4", Text = "4" },
                new ImageEditorDropdownItem() { ID = "5", Text = "5" },
                new ImageEditorDropdownItem(){ ID = "6", Text = "6"},
                new ImageEditorDropdownItem() { ID = "7", Text = "7" },
                new ImageEditorDropdownItem() { ID = "8", Text = "8"  },
                new ImageEditorDropdownItem() { ID = "9", Text = "9" },
                new ImageEditorDropdownItem() { ID = "10", Text = "10"}
            };
            // Each ID is the percentage without its sign, so ID "60" shows as "60%"; the radius
            // list below adds a 0% entry.
            frameSizeToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "20", Text = "20%"},
                new ImageEditorDropdownItem() { ID = "40", Text = "40%" },
                new ImageEditorDropdownItem() { ID = "60", Text = "60%"  },
                new ImageEditorDropdownItem() { ID = "80", Text = "80%" },
                new ImageEditorDropdownItem() { ID = "100", Text = "100%"}
            };
            frameRadiusToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "0", Text = "0%"},
                new ImageEditorDropdownItem() { ID = "20", Text = "20%" },
                new ImageEditorDropdownItem() { ID = "40", Text = "40%"  },
                new ImageEditorDropdownItem() { ID = "60", Text = "60%" },
                new ImageEditorDropdownItem() { ID = "80", Text = "80%" },
                new ImageEditorDropdownItem() { ID = "100", Text = "100%"}
            };
            frameAmountToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "1", Text = "1"},
                new ImageEditorDropdownItem() { ID = "2", Text = "2" },
                new ImageEditorDropdownItem() { ID = "3", Text = "3"  },
                new ImageEditorDropdownItem() { ID = "4", Text = "4" },
                new ImageEditorDropdownItem() { ID = "5", Text = "5" }
            };
            // The IDs are lowercase border style names, and the displayed text is localized.
            frameBorderToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "solid", Text = Localizer.GetText("ImageEditor_FrameBorderSolid") != null ? Localizer.GetText("ImageEditor_FrameBorderSolid") : "Solid"},
                new ImageEditorDropdownItem() { ID = "dashed", Text = Localizer.GetText("ImageEditor_FrameBorderDashed") != null ? Localizer.GetText("ImageEditor_FrameBorderDashed") : "Dashed" },
                new ImageEditorDropdownItem() { ID = "dotted", Text = Localizer.GetText("ImageEditor_FrameBorderDotted") != null ? Localizer.GetText("ImageEditor_FrameBorderDotted") : "Dotted"  },

            };
            // The save format items carry only Text and no ID.
            saveToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){Text = "PNG"},
                new ImageEditorDropdownItem() { Text = "JPEG"},
                new ImageEditorDropdownItem() { Text = "SVG"  },
            };
            // Arrow head IDs run from "1" to "8"; the default start content matches item 1 (None)
            // and the default end content matches item 4 (Arrow Solid).
            arrowToolbarItem = new List<ImageEditorDropdownItem>()
            {
                new ImageEditorDropdownItem(){ ID = "1", Text = Localizer.GetText("ImageEditor_ArrowNone") != null ? Localizer.GetText("ImageEditor_ArrowNone") : "None"},
                new ImageEditorDropdownItem() { ID = "2", Text = Localizer.GetText("ImageEditor_ArrowBar") != null ? Localizer.GetText("ImageEditor_ArrowBar") : "Bar"},
                new ImageEditorDropdownItem() { ID = "3", Text = Localizer.GetText("ImageEditor_Arrow") != null ? Localizer.GetText("ImageEditor_Arrow") : "Arrow"  },
                new ImageEditorDropdownItem() { ID = "4", Text = Localizer.GetText("ImageEditor_ArrowSolid") != null ? Localizer.GetText("ImageEditor_ArrowSolid") : "Arrow Solid" },
                new ImageEditorDropdownItem() { ID = "5", Text = Localizer.GetText("ImageEditor_ArrowCircle") != null ? Localizer.GetText("ImageEditor_ArrowCircle") : "Circle" },
                new ImageEditorDropdownItem() { ID = "6", Text = Localizer.GetText("ImageEditor_ArrowCircleSolid") != null ? Localizer.GetText("ImageEditor_ArrowCircleSolid") : "Circle Solid"},
                new ImageEditorDropdownItem() { ID = "7", Text = Localizer.GetText("ImageEditor_ArrowSquare") != null ? Localizer.GetText("ImageEditor_ArrowSquare") : "Square" },
                new ImageEditorDropdownItem() { ID = "8", Text = Localizer.GetText("ImageEditor_ArrowSquareSolid") != null ? Localizer.GetText("ImageEditor_ArrowSquareSolid") : "Square Solid"},
            };
            QuickAccessToolbar = new List<ImageEditorToolbarItemModel>()
            {
                new ImageEditorToolbarItemModel(){ Name = "HorizontalFlip"},
                new ImageEditorToolbarItemModel() { Name = "VerticalFlip" },
                new ImageEditorToolbarItemModel() { Name = "Clone"  },
                new ImageEditorToolbarItemModel() { Name = "Delete" },
                new ImageEditorToolbarItemModel() { Name = "EditText" },
            };

            // Set before base.OnInitializedAsync runs at the end of this method.
            ScriptModules = Syncfusion.Blazor.Internal.SfScriptModules.ImageEditor;
            // An "id" in the caller's attributes overrides ID, converted with ToString.
            if (HtmlAttributes.TryGetValue("id", out object idOut))
            {
                ID = idOut.ToString();
            }
            // Seeding the shadow fields with the starting values stops these parameters from
            // counting as changed on the first OnParametersSetAsync.
            cssClass = CssClass;
            enabled = Enabled;
            height = Height;
            theme = Theme;
            width = Width;
            allowUndoRedo = AllowUndoRedo;
            isReadOnly = IsReadOnly;
            // A disabled or read-only editor gets the overlay class. Only a disabled one is
            // dimmed: with Enabled false the filter is "opacity(0.5)", otherwise it is "none".
            if (!Enabled || IsReadOnly)
            {
                mainCls = mainCls + " e-overlay";
            }
            mainDivOpacity = Enabled ? "none" : "opacity(0.5)";
            // The base initialization runs last, after every list and shadow field above is ready.
            await base.OnInitializedAsync();
        }

        /// <inheritdoc />
        internal override async Task OnAfterScriptRendered()
        {
            // Each Add below throws if the key is already present, so this dictionary must not
            // already hold any of these keys.
            if (attributes == null)
            {
                attributes = new Dictionary<string, object>();
            }
            // The id from HtmlAttributes takes priority; otherwise the component's ID property is
            // sent.
            if (HtmlAttributes != null && HtmlAttributes.TryGetValue("id", out object idOut))
            {
                attributes.Add("id", idOut);
            }
            else
            {
                attributes.Add("id", ID);
            }
            // Enabled is sent under "disabled", the same key that onPropertyChanged uses later.
            attributes.Add("disabled", Enabled);
            attributes.Add("isReadOnly", IsReadOnly);
            attributes.Add("cssClass", CssClass);
            attributes.Add("height", Height);
            attributes.Add("theme", Theme.ToString());
            attributes.Add("width", Width);
            attributes.Add("allowUndoRedo", AllowUndoRedo);
            attributes.Add("showQuickAccessToolbar", ShowQuickAccessToolbar);
            // The settings objects are passed as they are and serialized by the JS interop call.
            attributes.Add("zoomSettings", ZoomSettings);
            attributes.Add("selectionSettings", SelectionSettings);
            attributes.Add("finetuneSettings", FinetuneSettings);
            if (ImageEditorTemplate != null && ImageEditorTemplate.QuickAccessToolbarTemplate != null)
            {
                // The value is only the template's name string; the key is added only when both
                // the template holder and its quick access template are set.
                attributes.Add("quickAccessToolbarTemplate", "QuickAccessToolbarTemplate");
            }
            // Passes the instance dataId, the root element, the collected attributes, the event
            // delegates and the .NET reference in one call, and stores the boolean result in
            // IsDevice.
            IsDevice = await this.InvokeMethod<bool>("sfBlazor.ImageEditor.initialize", false, new object[] { dataId, imageEditor, attributes, Delegates, DotnetObjectReference });
            if (IsDevice)
            {
                // A re-render happens only when the script reports true; otherwise the current
                // render stands.
                StateHasChanged();
            }
        }

        #endregion
    }
}
