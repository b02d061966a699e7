// Stand-in for the I2 Localization library: its namespace only, which src/ imports but takes no type from (not the real library).
namespace I2.Loc
{
}
