/*
 * EditRec created-clip choice, with EditTc coded 0 and UserTc coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecUserTcCreatedClip
    {
        EditTc = 0,
        UserTc = 1
    }
}
