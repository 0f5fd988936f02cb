/*
 * Kind of control a ribbon item is built as, from buttons to custom editors.
 */
namespace BridaTix.Ribbon
{
  public enum RibbonItemType
  {
    Button,
    Gallery,
    CheckItem,
    CheckBox,
    TextEdit,
    SubMenu,
    ColorPicker,
    CustomEdit,
  }
}
