// Stand-in for the UI framework's colour picker and slider event types, written for this project from
// the image editor's calls.
namespace Syncfusion.Blazor.Inputs
{
    public enum ColorPickerMode
    {
        Palette,
    }

    public class ColorPickerValue
    {
        public string Hex { get; set; }
    }

    public class ColorPickerEventArgs
    {
        public ColorPickerValue CurrentValue { get; set; }
    }

    public class SliderChangeEventArgs<T>
    {
        public T Value { get; set; }
    }
}
