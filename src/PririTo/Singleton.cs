/*
 * A lazily built, one-per-type instance. The first read of inst creates T with its parameterless
 * constructor under a lock, checking for null before and after taking the lock so that only one
 * instance is built, and calls OnInit before returning it.
 */
namespace PririTo
{
    /// <summary>
    /// 单例基类
    /// </summary>
    /// <typeparam name="T">单例类型</typeparam>
    public class Singleton<T> where T : Singleton<T>, new()
    {
        private static T m_inst = default(T);
        private static object m_lock = new object();

        public static T inst
        {
            get
            {
                if (m_inst == null)
                {
                    lock (m_lock)
                    {
                        if (m_inst == null)
                        {
                            m_inst = new T();
                            m_inst.OnInit();
                        }
                    }
                }
                return m_inst;
            }
        }
        public virtual void OnInit()
        {
        }
    }
}
