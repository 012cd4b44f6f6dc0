namespace Jaldanex.Guide.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Jaldanex.Guide.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string Action_Copy
        {
            get
            {
                return ResourceManager.GetString("Action_Copy", resourceCulture);
            }
        }

        public static string Action_Delete
        {
            get
            {
                return ResourceManager.GetString("Action_Delete", resourceCulture);
            }
        }

        public static string Action_Paste
        {
            get
            {
                return ResourceManager.GetString("Action_Paste", resourceCulture);
            }
        }

        public static string Command_ZoomIn
        {
            get
            {
                return ResourceManager.GetString("Command_ZoomIn", resourceCulture);
            }
        }

        public static string Command_ZoomOut
        {
            get
            {
                return ResourceManager.GetString("Command_ZoomOut", resourceCulture);
            }
        }

        public static string Command_ZoomReset
        {
            get
            {
                return ResourceManager.GetString("Command_ZoomReset", resourceCulture);
            }
        }

        public static string ContentViewModel_Error_OpenHyperlink
        {
            get
            {
                return ResourceManager.GetString("ContentViewModel_Error_OpenHyperlink", resourceCulture);
            }
        }

        public static string ContentViewModel_Title_OpenHyperlinkError
        {
            get
            {
                return ResourceManager.GetString("ContentViewModel_Title_OpenHyperlinkError", resourceCulture);
            }
        }

        public static string Dialog_ButtonCancel
        {
            get
            {
                return ResourceManager.GetString("Dialog_ButtonCancel", resourceCulture);
            }
        }

        public static string Dialog_ButtonClose
        {
            get
            {
                return ResourceManager.GetString("Dialog_ButtonClose", resourceCulture);
            }
        }

        public static string Dialog_ButtonNo
        {
            get
            {
                return ResourceManager.GetString("Dialog_ButtonNo", resourceCulture);
            }
        }

        public static string Dialog_ButtonOk
        {
            get
            {
                return ResourceManager.GetString("Dialog_ButtonOk", resourceCulture);
            }
        }

        public static string Dialog_ButtonYes
        {
            get
            {
                return ResourceManager.GetString("Dialog_ButtonYes", resourceCulture);
            }
        }

        public static string Docking_AutoHideButton_Tooltip
        {
            get
            {
                return ResourceManager.GetString("Docking_AutoHideButton_Tooltip", resourceCulture);
            }
        }

        public static string Docking_CloseComponentButton_Tooltip
        {
            get
            {
                return ResourceManager.GetString("Docking_CloseComponentButton_Tooltip", resourceCulture);
            }
        }

        public static string Docking_OpenComponentButton_Tooltip
        {
            get
            {
                return ResourceManager.GetString("Docking_OpenComponentButton_Tooltip", resourceCulture);
            }
        }

        public static string Docking_ShowHiddenButton_Tooltip
        {
            get
            {
                return ResourceManager.GetString("Docking_ShowHiddenButton_Tooltip", resourceCulture);
            }
        }
    }
}
