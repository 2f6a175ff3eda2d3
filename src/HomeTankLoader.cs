/*
 * Loads tank materials from asset bundles under the persistent data path and applies them to the
 * home-screen tank models. Start removes any existing AssetBundleManager object, waits for the
 * manifest to load, then loads materials for ids 0 through 4 in sequence.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class HomeTankLoader : MonoBehaviour {

	public GameObject[] ModelHome;

	private void Awake () {
	}

	IEnumerator Start () {
		GameObject last_AssetBundleManager = GameObject.Find ("AssetBundleManager");

		if (last_AssetBundleManager != null) {
			Destroy (last_AssetBundleManager);

			yield return StartCoroutine (Initialize ());
		} else {
			yield return StartCoroutine (Initialize ());
		}
		StartCoroutine (LoadTankMaterial(0));
	}

	protected IEnumerator Initialize () {
		AssetBundleManager.SetSourceAssetBundleURL("file://"+Application.persistentDataPath + "/");

		AssetBundleLoadManifestOperation request = AssetBundleManager.Initialize();
		if (request != null)
			yield return StartCoroutine(request);
	}

	IEnumerator LoadTankMaterial(int id)
	{
		// Bundle "materials/tank_playerN" holds asset "playerN"; a null request ends the chain, so
		// higher ids are not loaded.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("materials/tank_player"+id, "player"+id, typeof(Material));

		if (request == null)
			yield break;

		yield return StartCoroutine (request);
		Material material = request.GetAsset<Material> ();
		if (material != null) {
			material.shader = Shader.Find (material.shader.name);
			for (int i = 0; i < ModelHome.Length; i++) {
				// A model matches when its GameObject name equals the id, for example "2" for id
				// 2.
				if (ModelHome [i].name == id.ToString ()) {
					MeshRenderer[] renderers = ModelHome [i].GetComponentsInChildren<MeshRenderer> ();
					for (int j = 0; j < renderers.Length; j++) {
						renderers [j].material = material;
					}
				}
			}
		} else {
			Debug.Log ("material " + name + "is null");
		}
		// Each load starts the next one, so id 4 is the last.
		if (id != 4) {
			id++;
			StartCoroutine (LoadTankMaterial(id));
		}
	}
}
