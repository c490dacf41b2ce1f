using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its own scene on an empty one, as a scene load does.
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerLoop.UnloadScene();
    }

    protected static T Add<T>() where T : Component, new()
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
