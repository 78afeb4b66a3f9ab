using Unity;

namespace EyeSaviorCommon.Unity
{
    /// <summary>
    /// The program's one dependency-injection container, for code the container does not create.
    /// </summary>
    public static class Un
    {
        private static IUnityContainer _instance;

        public static IUnityContainer Instance => _instance ??= new UnityContainer();

        public static void SetInstance(IUnityContainer container)
        {
            _instance = container;
        }
    }
}
