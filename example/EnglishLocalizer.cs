using Syncfusion.Blazor;

namespace Example
{
    /// <summary>Has no translations, so the editor shows its English texts.</summary>
    public class EnglishLocalizer : ISyncfusionStringLocalizer
    {
        public string GetText(string key) => null;
    }
}
