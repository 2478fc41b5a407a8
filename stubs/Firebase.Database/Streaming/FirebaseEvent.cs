// Stand-in for Firebase.Database.Streaming.FirebaseEvent<T> and FirebaseEventType (FirebaseDatabase.net,
// not served by the registry): what AsObservable pushes for each changed child.
namespace Firebase.Database.Streaming
{
    public enum FirebaseEventType
    {
        InsertOrUpdate,
        Delete
    }

    public class FirebaseEvent<T> : FirebaseObject<T>
    {
        internal FirebaseEvent(string key, T obj, FirebaseEventType eventType) : base(key, obj)
        {
            EventType = eventType;
        }

        public FirebaseEventType EventType { get; }
    }
}
