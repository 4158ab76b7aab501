/*
 * Implemented by every window that shows localized text: FsWindowName is the key under which
 * LoadLanguage looks up the window's strings (see PublicValue.ReadParentLanguage).
 */
namespace SimpleFenveVio.Common
{
    public interface LanguageInterface
    {
        string FsWindowName { get; set; }
        void LoadLanguage();
    }
}
