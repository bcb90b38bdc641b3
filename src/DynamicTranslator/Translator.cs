using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace taldario.DynamicTranslator
{
    // reads a language file: [section] lines and key=value lines, \n in a value standing for a line break
    public class Translator : ITranslator
    {
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public Translator(string fileName)
        {
            string section = "";
            foreach (string line in File.ReadAllLines(fileName))
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                    section = text.Substring(1, text.Length - 2);
                else if (equals > 0)
                    this.texts[section + "|" + text.Substring(0, equals)] = text.Substring(equals + 1).Replace("\\n", "\n");
            }
        }

        // the control's full type name is the section; it and every control inside it whose name is a key there get that text
        public void Translate(Control control)
        {
            Translate(control, control.GetType().FullName);
        }

        private void Translate(Control control, string section)
        {
            string text;
            if (this.texts.TryGetValue(section + "|" + control.Name, out text))
                control.Text = text;
            foreach (Control child in control.Controls)
            {
                Translate(child, section);
            }
        }

        public string GetTranslation(string section, string key)
        {
            string text;
            return this.texts.TryGetValue(section + "|" + key, out text) ? text : key;
        }

        public string GetFormattedTranslation(string section, string key, params object[] args)
        {
            return string.Format(GetTranslation(section, key), args);
        }
    }
}
