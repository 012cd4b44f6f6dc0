using System.Resources;

namespace Jaldanex.Guide.Studio.AnimationEditor
{
    /// <summary>
    /// The texts of the animation panel and editor, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The texts of Resources.resx. Read as a plain resource set: a ResourceManager reads the
        /// assembly's attributes, and ThemeInfo among them cannot load where WPF is missing (tests).
        /// </summary>
        private static readonly ResourceSet Texts = new ResourceSet(typeof(Resources).Assembly
            .GetManifestResourceStream("Jaldanex.Guide.Studio.AnimationEditor.Resources.resources"));

        /// <summary>"View transition animations".</summary>
        public static string VtaComponent_MenuEntry => Texts.GetString(nameof(VtaComponent_MenuEntry));

        /// <summary>"Animations".</summary>
        public static string VtaComponent_Title => Texts.GetString(nameof(VtaComponent_Title));

        /// <summary>"Select a widget or template to edit its view transition animations.".</summary>
        public static string VtaComponent_FallbackMessage => Texts.GetString(nameof(VtaComponent_FallbackMessage));

        /// <summary>"Open the selected animation in the animation editor".</summary>
        public static string VtaComponent_JumpTo => Texts.GetString(nameof(VtaComponent_JumpTo));

        /// <summary>"Show the source".</summary>
        public static string VtaComponent_JumpToSource => Texts.GetString(nameof(VtaComponent_JumpToSource));

        /// <summary>"Add condition".</summary>
        public static string VtaContextMenu_AddCondition => Texts.GetString(nameof(VtaContextMenu_AddCondition));

        /// <summary>"Delete condition".</summary>
        public static string VtaContextMenu_DeleteCondition => Texts.GetString(nameof(VtaContextMenu_DeleteCondition));

        /// <summary>"Entry animations".</summary>
        public static string EntryAnimationList_Header => Texts.GetString(nameof(EntryAnimationList_Header));

        /// <summary>"Add entry animation".</summary>
        public static string EntryAnimationList_Add => Texts.GetString(nameof(EntryAnimationList_Add));

        /// <summary>"Adds an animation that runs when the source enters".</summary>
        public static string EntryAnimationList_AddTooltip => Texts.GetString(nameof(EntryAnimationList_AddTooltip));

        /// <summary>"Exit animations".</summary>
        public static string ExitAnimationList_Header => Texts.GetString(nameof(ExitAnimationList_Header));

        /// <summary>"Add exit animation".</summary>
        public static string ExitAnimationList_Add => Texts.GetString(nameof(ExitAnimationList_Add));

        /// <summary>"Adds an animation that runs when the source exits".</summary>
        public static string ExitAnimationList_AddTooltip => Texts.GetString(nameof(ExitAnimationList_AddTooltip));

        /// <summary>"Change animations".</summary>
        public static string ChangeAnimationList_Header => Texts.GetString(nameof(ChangeAnimationList_Header));

        /// <summary>"Add change animation".</summary>
        public static string ChangeAnimationList_Add => Texts.GetString(nameof(ChangeAnimationList_Add));

        /// <summary>"Adds an animation that runs when the source changes to another one".</summary>
        public static string ChangeAnimationList_AddTooltip => Texts.GetString(nameof(ChangeAnimationList_AddTooltip));

        /// <summary>"Popup on animations".</summary>
        public static string PopupOnAnimationList_Header => Texts.GetString(nameof(PopupOnAnimationList_Header));

        /// <summary>"Add popup on animation".</summary>
        public static string PopupOnAnimationList_Add => Texts.GetString(nameof(PopupOnAnimationList_Add));

        /// <summary>"Adds an animation that runs when the popup opens".</summary>
        public static string PopupOnAnimationList_AddTooltip => Texts.GetString(nameof(PopupOnAnimationList_AddTooltip));

        /// <summary>"Popup off animations".</summary>
        public static string PopupOffAnimationList_Header => Texts.GetString(nameof(PopupOffAnimationList_Header));

        /// <summary>"Add popup off animation".</summary>
        public static string PopupOffAnimationList_Add => Texts.GetString(nameof(PopupOffAnimationList_Add));

        /// <summary>"Adds an animation that runs when the popup closes".</summary>
        public static string PopupOffAnimationList_AddTooltip => Texts.GetString(nameof(PopupOffAnimationList_AddTooltip));

        /// <summary>"Animation editor".</summary>
        public static string AnimationEditor_MenuEntry => Texts.GetString(nameof(AnimationEditor_MenuEntry));

        /// <summary>"Animation editor".</summary>
        public static string AnimationEditor_Title => Texts.GetString(nameof(AnimationEditor_Title));

        /// <summary>"Property".</summary>
        public static string AnimationEditor_PropertyColumn => Texts.GetString(nameof(AnimationEditor_PropertyColumn));

        /// <summary>"Timeline".</summary>
        public static string AnimationEditor_TimelineColumn => Texts.GetString(nameof(AnimationEditor_TimelineColumn));

        /// <summary>"Broken links".</summary>
        public static string AnimationEditor_BrokenLinks_Category => Texts.GetString(nameof(AnimationEditor_BrokenLinks_Category));

        /// <summary>"Templates".</summary>
        public static string ChangeAnimationList_Templates => Texts.GetString(nameof(ChangeAnimationList_Templates));

        /// <summary>"Add".</summary>
        public static string ChangeAnimationList_PickTarget => Texts.GetString(nameof(ChangeAnimationList_PickTarget));

        /// <summary>"Adds a change animation to the chosen target".</summary>
        public static string ChangeAnimationList_PickTargetTooltip => Texts.GetString(nameof(ChangeAnimationList_PickTargetTooltip));

        /// <summary>"Cancel".</summary>
        public static string ChangeAnimationList_Cancel => Texts.GetString(nameof(ChangeAnimationList_Cancel));
    }
}
