namespace AppCRM.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The signed-in account's token, sent as the raw Authorization header.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Token
        {
            get { return ((string)(this["Token"])); }
            set { this["Token"] = value; }
        }


        /// <summary>
        /// Address of the sign-in service.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5080/login")]
        public string LoginURL
        {
            get { return ((string)(this["LoginURL"])); }
        }

        /// <summary>
        /// Address of the socket.io server that pushes notifications.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5081/")]
        public string SocketURL
        {
            get { return ((string)(this["SocketURL"])); }
        }

        /// <summary>
        /// Base address of the timekeeping service (departments, staff, company logos).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5080/")]
        public string TimekeepingURL
        {
            get { return ((string)(this["TimekeepingURL"])); }
        }

        /// <summary>
        /// Address of the notification history; the id asked for is appended.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5080/api/V2/Notification/GetListNotificationV2/")]
        public string NotificationURL
        {
            get { return ((string)(this["NotificationURL"])); }
        }
    }
}
