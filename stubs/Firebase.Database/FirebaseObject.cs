// Stand-in for Firebase.Database.FirebaseObject<T> (FirebaseDatabase.net, not served by the registry):
// one child of a node, its key and its value.
namespace Firebase.Database
{
    public class FirebaseObject<T>
    {
        internal FirebaseObject(string key, T obj)
        {
            Key = key;
            Object = obj;
        }

        public string Key { get; }

        public T Object { get; }
    }
}
