namespace Syncfusion.Blazor.ImageEditor
{
    using System.ComponentModel;
    using System.Text.Json.Serialization;

    /// <summary> 
    /// Defines the direction of ImageEditor.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ImageEditorDirection
    {
        /// <summary>
		/// Specifies the horizontal ImageEditor.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Horizontal,

        /// <summary>
		/// Specifies the vertical ImageEditor.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Vertical,
    }

    /// <summary>
    /// The enumeration of the filters available in ImageEditor.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ImageFilterOption
    {
        /// <summary>
		/// Specifies the default filter option.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Default,

        /// <summary>
		/// Specifies the filter option as chrome.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Chrome,

        /// <summary>
		/// Specifies the filter option as cold.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Cold,

        /// <summary>
		/// Specifies the filter option as warm.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Warm,

        /// <summary>
		/// Specifies the filter option as grayscale.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Grayscale,

        /// <summary>
		/// Specifies the filter option as sepia.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Sepia,

        /// <summary>
		/// Specifies the filter option as invert.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Invert,
    }

    /// <summary>
    /// Defines the options for the ImageEditor fine-tune action.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ImageFinetuneOption
    {
        /// <summary>
		/// Specifies the option for brightness.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Brightness,

        /// <summary>
		/// Specifies the option for contrast.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Contrast,

        /// <summary>
		/// Specifies the option for hue.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Hue,

        /// <summary>
		/// Specifies the option for saturation.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Saturation,

        /// <summary>
		/// Specifies the option for exposure.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Exposure,

        /// <summary>
		/// Specifies the option for opacity.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Opacity,

        /// <summary>
		/// Specifies the option for blur.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Blur,
    }

    /// <summary>
    /// Specifies the line head style of ImageEditor.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ImageEditorArrowHeadType
    {
        /// <summary>
		/// Specifies the none line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        None,

        /// <summary>
		/// Specifies the arrow line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Arrow,

        /// <summary>
		/// Specifies the solid arrow line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        SolidArrow,

        /// <summary>
		/// Specifies the circle line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Circle,

        /// <summary>
		/// Specifies the solid circle line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        SolidCircle,

        /// <summary>
		/// Specifies the square line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Square,

        /// <summary>
		/// Specifies the solid square line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        SolidSquare,

        /// <summary>
		/// Specifies the bar line head style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Bar,
    }

    /// <summary>
    /// Defines the image frame types.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum FrameType
    {
        /// <summary>
		/// Specifies the none frame type.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        None,

        /// <summary>
		/// Specifies the mat frame type.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Mat,

        /// <summary>
		/// Specifies the bevel frame type.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Bevel,

        /// <summary>
		/// Specifies the line frame type.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Line,

        /// <summary>
		/// Specifies the inset frame type.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Inset,

        /// <summary>
		/// Specifies the hook frame type.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Hook,
    }

    /// <summary>
    /// Defines the decorative line styles.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum FrameLineStyle
    {
        /// <summary>
		/// Specifies the solid line style.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Solid,

        /// <summary>
        /// Specifies the dashed line style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Dashed,

        /// <summary>
        /// Specifies the dotted line style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Dotted,
    }

    /// <summary>
    /// Defines the different shape types of ImageEditor.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ShapeType
    {
        /// <summary>
		/// Specifies the rectangle shape.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Rectangle,

        /// <summary>
		/// Specifies the ellipse shape.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Ellipse,

        /// <summary>
		/// Specifies the line shape.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Line,

        /// <summary>
		/// Specifies the arrow shape.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Arrow,

        /// <summary>
		/// Specifies the path shape.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Path,

        /// <summary>
		/// Specifies the text shape.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Text,

        /// <summary>
		/// Specifies the freehand draw.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        FreehandDraw,

        /// <summary>
		/// Specifies the image shape.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Image,
    }

    /**
     * Represents the different supported flags for which interactions ImageEditor could be zoomed.
     */
    [System.Flags]
    public enum ZoomTrigger
    {
        /// <summary>
        /// Specifies the zoom by mouse wheel.
        /// </summary>
        MouseWheel = 1,

        /// <summary>
        /// Specifies the zoom by pinch.
        /// </summary>
        Pinch = 2,

        /// <summary>
        /// Specifies the zoom by command.
        /// </summary>
        Commands = 4,

        /// <summary>
        /// Specifies the zoom by toolbar.
        /// </summary>
        Toolbar = 8,
    }

    /**
    * Represents the extended file type support like jpg, png and svg formats while saving the ImageEditor. 
    */
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ImageEditorFileType
    {
        /// <summary>
        /// Specifies the PNG file type.
        /// </summary>
        PNG,

        /// <summary>
        /// Specifies the JPEG file type.
        /// </summary>
        JPEG,

        /// <summary>
        /// Specifies the SVG file type.
        /// </summary>
        SVG,
    }
}
