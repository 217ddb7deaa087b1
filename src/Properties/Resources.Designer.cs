namespace ATV31OperatePanel.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings and images.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("ATV31OperatePanel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using
        /// this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap add_button
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("add_button", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap find_next
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("find_next", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Inactive.
        /// </summary>
        internal static string INACTIVE_STATE
        {
            get { return ResourceManager.GetString("INACTIVE_STATE", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap pencil
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pencil", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Remove_Btn
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Remove_Btn", resourceCulture); }
        }
    }
}
