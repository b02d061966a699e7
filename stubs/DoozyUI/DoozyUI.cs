// Stand-in for the DoozyUI library: its namespace only, which src/ imports but takes no type from (not the real library).
namespace DoozyUI
{
}
