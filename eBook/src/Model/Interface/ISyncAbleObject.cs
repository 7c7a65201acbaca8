/*
 * Contract with two string-argument sync calls and an identifier getter.
 */
namespace eBook.Model.Interface
{
    public interface ISyncAbleObject
    {

        void sendBookSyncMessage(string params3);

        void startSync(string params3);

        string getIdentifier();

    }
}
