/*
 * Keeps pooled tag labels for stars and for system bodies in two capped dictionaries, and routes
 * tag clicks to galaxy navigation. Start fetches the Tags pool, so the Add methods depend on it
 * having run, while each Clear method despawns every tag before emptying its map. ShowBodyTags
 * tweens a value between 0 and 1 that OnUpdateBodyTag applies as alpha to every body tag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;

public class TagManager : MonoBehaviour
{
	public Camera tagCamera;
	
	public static float fontSize = 8.0f;
	public static Vector3 tagOffset = new Vector3(0.0f, -30.0f, 0.0f);
	
	static int starTagLimit = 50;
	static int bodyTagLimit = 20;
	static Dictionary<StarData, TagItem> starTags = new Dictionary<StarData, TagItem>();
	static Dictionary<Body, TagItem> bodyTags = new Dictionary<Body, TagItem>();
	static PathologicalGames.SpawnPool pool;
	public static bool isReady = false;
	
	void Start()
	{
		pool = PoolManager.Pools["Tags"];
		isReady = true;
		NativeAPI.LogDebug("TagManager.Start: isReady");
	}
	
	public static TagManager me;
	void Awake () 
	{
		if (me!=null) {
			Debug.LogError(string.Format("Instance {0} already Awake", name));
		}
		else {
			me = this;
		}
	}

	public static void AddTags(List<StarData> stars)
	{
		ClearStarTags();
		foreach (StarData star in stars) {
			AddStarTag(star);
		}
	}
	
	public static void ClearStarTags()
	{
		foreach (KeyValuePair<StarData, TagItem> item in starTags) {
			pool.Despawn(item.Value.transform);
		}
		starTags.Clear();
	}
	
	public static void ClearBodyTags()
	{
		foreach (KeyValuePair<Body, TagItem> item in bodyTags) {
			pool.Despawn(item.Value.transform);
		}
		bodyTags.Clear();
	}

	public static bool AddStarTag(StarData star)
	{
		if (pool==null) Debug.LogError("TagManager: TagItem pool has not yet been created");
		// The 50-tag cap is checked before the duplicate test, so a full map returns false even
		// for a star that is already tagged.
		if (starTags.Count >= starTagLimit) return false;
		if (starTags.ContainsKey(star)) return true;
		TagItem tag = pool.Spawn("pfbTagItem").GetComponent<TagItem>();
		starTags.Add(star, tag);
		tag.Init(star, true);
		return true;
	}
	
	public static bool AddBodyTag(Body body)
	{
		if (pool==null) Debug.LogError("TagManager: TagItem pool has not yet been created");
		// Bodies beyond the 20th get no tag and a false result, which SystemManager.Build does not
		// check.
		if (bodyTags.Count >= bodyTagLimit) return false;
		TagItem tag = pool.Spawn("pfbTagItem").GetComponent<TagItem> ();
		bodyTags.Add(body, tag);
		tag.Init(body);
		return true;
	}
	
	public static void ShowBodyTags(bool show) 
	{
		iTween.ValueTo(me.gameObject, iTween.Hash(
			 "name", "OnShowBodyTags",
            "from", show ? 0 : 1,
			"to", show ? 1 : 0, 
			"time", 0.25f, 
			"onUpdate", "OnUpdateBodyTag",
            "easeType", iTween.EaseType.linear));
	}
	
	public void OnUpdateBodyTag(float value) {
		foreach (KeyValuePair<Body, TagItem> item in bodyTags) { 
			item.Value.SetAlpha(value);
		}		
	}

	public static void OnTagClicked(TagItem tag)
	{
		// A star tag's target is cast to StarData and navigates to that star's whole system; a
		// body tag navigates to its planet, or to its star when it has no planet.
		if (tag.target!=null) { 
			GalaxyManager.NavigateTo(((StarData)tag.target).system); 
		}
		else if (tag.body!=null) { 
			if (tag.body.planet!=null) {
				GalaxyManager.NavigateTo(tag.body.planet);
			}
			else if (tag.body.star!=null) {
				GalaxyManager.NavigateTo(tag.body.star);
			}
		}
	}
}

public class TaggableData
{
	public Vector3 pos3D = Vector3.zero;
	public string caption = String.Empty;
}

public class TagData 
{
	public TagFlags flags;
	public UILabel label;
	public GameObject tag;
	public SystemData system;
	public BoxCollider collider;
}
