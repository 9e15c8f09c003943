/*
 * Behaviour values that component descriptors parse from their Behavior attribute. Each alias
 * below takes the value of the member it names, so alias and newer name compare equal, and
 * ToString on such a value may give either name.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The behaviour of a component. The upper-case names are older aliases of the same values.
    /// </summary>
    public enum DLGBehaviorType
    {
        DesignedWidget,
        Dialog,
        Frame,
        Container,
        TabContainer,
        Splitter,
        PushButton,
        CheckButton,
        RadioButton,
        Editor,
        Label,
        Combo,
        ListBox,
        ScrollBar,
        Slider,
        Spinner,
        Separator,
        IconBox,
        WrappedWidget,
        CATKweParamFrame,
        TreeView,
        RangeSlider,
        Message,
        Menu,
        ContextMenu,
        ExternalView,
        /// <summary>
        /// These three upper-case members are not aliases: they take their own values after
        /// ExternalView, so a member inserted above shifts them.
        /// </summary>
        PROP_PAGE_CONTAINER,
        INCLUDE_WIDGET,
        CKE_PARAM_PAGE_CONTAINER,

        /// <summary>
        /// For example DIALOG_CONTAINER equals Dialog, value 1, so parsing either text gives the
        /// same value.
        /// </summary>
        DIALOG_CONTAINER = Dialog,
        FRAME_CONTAINER = Frame,
        GRID_CONTAINER = Container,
        TAB_CONTAINER = TabContainer,
        SPLITTER_CONTAINER = Splitter,
        PUSH_BUTTON_WIDGET = PushButton,
        CHECK_BUTTON_WIDGET = CheckButton,
        RADIO_BUTTON_WIDGET = RadioButton,
        EDITOR_WIDGET = Editor,
        LABEL_WIDGET = Label,
        COMBO_BOX_WIDGET = Combo,
        LIST_WIDGET = ListBox,
        SCROLL_BAR_WIDGET = ScrollBar,
        SLIDER_WIDGET = Slider,
        SPINNER_WIDGET = Spinner,
        SEPARATOR = Separator,
        ICON_BOX_WIDGET = IconBox,
        CKE_PARAM_WRAPPER = WrappedWidget,
        CKE_PARAM_FRAME = CATKweParamFrame
    }
}
