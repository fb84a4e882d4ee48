// Stand-in for Stan's Assets' shared code (SA.Common): the scene-wide Singleton<T> script and the Result/Error models that its plug-ins answer with.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Error
    {
        public int Code;
        public string Message;

        public Error(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public string Description { get { return Message; } }

        public override string ToString()
        {
            return Code + ": " + Message;
        }
    }

    public class Result
    {
        public Error Error;

        public Result() { }

        public Result(Error error)
        {
            Error = error;
        }

        public bool IsSucceeded { get { return Error == null; } }
    }
}
