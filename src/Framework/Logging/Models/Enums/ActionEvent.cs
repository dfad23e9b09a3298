/*
 * Audit action kinds: Modify for saves, Delete for deletions.
 */
namespace GALREVAN.Framework.Logging.Models.Enums
{
    public enum ActionEvent
    {
        Modify,
        Delete
    }
}
