/*
 * Translates a control's texts and looks up plain or formatted strings by section and key.
 */
using System.Windows.Forms;

namespace taldario.DynamicTranslator
{
    public interface ITranslator
    {
        void Translate(Control control);
        string GetTranslation(string section, string key);
        string GetFormattedTranslation(string section, string key, params object[] args);
    }
}
