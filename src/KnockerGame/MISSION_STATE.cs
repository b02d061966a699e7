/*
 * The four states of a mission; UNKNOWN, which is 0, is the default value.
 */
namespace KnockerGame
{
    public enum MISSION_STATE
    {
        UNKNOWN,
        TRYING,
        FAILED,
        SUCCESS
    }
}
