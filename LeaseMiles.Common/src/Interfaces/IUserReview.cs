/*
 * Single entry point that asks the user to review the app.
 */
namespace LeaseMiles.Common.Interfaces
{
    public interface IUserReview
    {
        void AskForReview();
    }
}
