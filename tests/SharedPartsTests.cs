/*
 * Checks the object pool and the translation helpers. A probe component counts the pool's
 * instantiate and recycle hooks, while the language pack and editor tests build their objects
 * directly and compare the strings they return.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PooledProbe : MonoBehaviour, IExtraPoolingProcedures
{
    /// <summary>
    /// Hook call counts, read by the pool test to see when the pool runs each hook.
    /// </summary>
    public int Instantiated, Recycled;
    public void OnObjPoolInstantiate() { Instantiated++; }
    public void OnObjPoolRecycle() { Recycled++; }
}

public class SharedPartsTests
{
    [Fact]
    public void ObjectPoolHandsOutRecyclesOnceAndMakesFreshWhenEmpty()
    {
        Host.Reset();
        GameObject prefab = new GameObject("Probe", typeof(PooledProbe));
        // One preloaded instance, so the first request is served from the pool and the second has
        // to make a new object.
        ObjectPoolManager.CreatePool(prefab, 1);
        GameObject first = ObjectPoolManager.InstantiateGO(prefab, new Vector3(1, 2, 0), Quaternion.identity);
        Assert.True(first.activeSelf);
        Assert.Null(first.transform.parent);
        Assert.Equal(2f, first.transform.position.y);
        Assert.Equal(1, first.GetComponent<PooledProbe>().Instantiated);

        // The pool is empty now: a fresh object is made without the hook.
        GameObject second = ObjectPoolManager.InstantiateGO(prefab, Vector3.zero, Quaternion.identity);
        Assert.NotSame(first, second);
        // 0 here against 1 on the first object shows the instantiate hook runs only for objects
        // taken from the pool.
        Assert.Equal(0, second.GetComponent<PooledProbe>().Instantiated);
        ObjectPoolManager.Recycle(first);
        // The second recycle of the same object must be ignored, so Recycled stays at 1.
        ObjectPoolManager.Recycle(first);
        Assert.False(first.activeSelf);
        Assert.Same(ObjectPoolManager.Instance.transform, first.transform.parent);
        Assert.Equal(1, first.GetComponent<PooledProbe>().Recycled);

        // The recycled object is handed out again, oldest first.
        Assert.Same(first, ObjectPoolManager.InstantiateGO(prefab, Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void LanguagePackTranslatesKnownStringsAndKeepsUnknownOnes()
    {
        TranslationData pack = new TranslationData() { CurrentLanguage = Language.Arabic, Dictionary = new Dictionary<string, string>() { { "Shop", "متجر" } } };
        Assert.Equal("متجر", pack.Translate("Shop"));
        // A string with no entry comes back as given.
        Assert.Equal("Mail", pack.Translate("Mail"));
    }

    [Fact]
    public void DeployPathsFollowTheDeployLanguage()
    {
        TranslationDataEditor editor = ScriptableObject.CreateInstance<TranslationDataEditor>();
        editor.DeployPath = "deploy/";
        editor.ThaiTranslationTextFilePath = "thai.txt";
        editor.DeployLanguage = Language.Thai;
        Assert.Equal("thai.txt", editor.TranslationFilepath());
        Assert.Equal("deploy/" + DynamicAssetsManager.ThaiPHPFilePath, editor.CompleteDeployFilePath());
        editor.DeployLanguage = Language.English;
        // English has no translation file and deploys to error.php.
        Assert.Null(editor.TranslationFilepath());
        Assert.Equal("deploy/error.php", editor.CompleteDeployFilePath());
    }
}
