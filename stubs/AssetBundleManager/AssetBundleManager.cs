// Stand-in for Unity's AssetBundleManager: the bundles are engine data that can't be had here, so every load finishes at once with no asset unless the host hands one in.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>An operation a coroutine can wait on; these all finish at once.</summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current { get { return null; } }
		public bool MoveNext() { return false; }
		public void Reset() { }
	}

	public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public readonly string assetBundleName;
		public readonly string assetName;
		public readonly System.Type type;

		public AssetBundleLoadAssetOperation(string assetBundleName, string assetName, System.Type type)
		{
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
			this.type = type;
		}

		/// <summary>The asset the host handed in for this bundle and name, else null: no bundle can be loaded here.</summary>
		public T GetAsset<T>() where T : Object
		{
			Object asset;
			AssetBundleManager.Assets.TryGetValue(assetBundleName + "/" + assetName, out asset);
			return asset as T;
		}
	}

	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
	{
		public AssetBundleLoadManifestOperation(string assetBundleName) : base(assetBundleName, "AssetBundleManifest", typeof(Object)) { }
	}

	public static class AssetBundleManager
	{
		/// <summary>Where bundles would be downloaded from, as last set.</summary>
		public static string BaseDownloadingURL { get; private set; }
		/// <summary>What the host hands in, by "bundle/asset" (e.g. "matrix/0_2/Level_0_2"); empty unless a host fills it.</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		/// <summary>Every operation asked for, in order.</summary>
		public static readonly List<AssetBundleLoadAssetOperation> Requests = new List<AssetBundleLoadAssetOperation>();

		public static void SetSourceAssetBundleURL(string absolutePath) { BaseDownloadingURL = absolutePath; }

		/// <summary>No bundle is read from a path here, so the path is not kept.</summary>
		public static void SetSourceEncryptAssetBundle(string absolutePath) { }

		public static AssetBundleLoadManifestOperation Initialize()
		{
			AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation("AssetBundles");
			Requests.Add(operation);
			return operation;
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
		{
			AssetBundleLoadAssetOperation operation = new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
			Requests.Add(operation);
			return operation;
		}
	}
}
