namespace AppConfiguration {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class UserSettings : global::System.Configuration.ApplicationSettingsBase {
        public UserSettings() {
        }
        private static UserSettings defaultInstance = ((UserSettings)(global::System.Configuration.SettingsBase.Synchronized(new UserSettings())));
        public static UserSettings Instance {
            get {
                return defaultInstance;
            }
        }
    }
}
