/*
 * Loads and saves meeting data through a path or a byte array, reads and writes metadata at a
 * path, and clears either form; the ref byte array overloads let the handler replace the caller's
 * array.
 */
namespace SelraNia.Common.Meeting
{
    public interface IMeetingDataHandler
    {
        MeetingData Load(string path);

        MeetingData Load(byte[] dataFile);

        MeetingMetaData LoadMetaData(string path);

        byte[] Save(MeetingData meetingData);

        void Save(string path, MeetingData meetingData);

        void Save(ref byte[] dataFile, MeetingData meetingData);

        void SaveMetaData(string path, MeetingMetaData meetingMetaData);

        void Clear(string path);

        void Clear(ref byte[] dataFile);
    }
}
