// Stand-in for the EasyUI picker wheel: its namespace only, which src/ imports but takes no type from (not the real library).
namespace EasyUI.PickerWheelUI
{
}
