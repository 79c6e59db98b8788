using System.CodeDom.Compiler;
using System.Configuration;

namespace Updater
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        public Settings()
        {
        }

        private static Settings defaultInstance = (Settings)Synchronized(new Settings());
    }
}
