/*
 * Get lazily builds one shared T per type argument on its first call and returns that same static
 * instance on every later call.
 */
namespace quaroro.Patterns
{
    public class Singleton<T> where T : new()
    {
        private static T m_Instance;

        public static T Get()
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
                return m_Instance;
            }
            return m_Instance;
        }
    }
}
