/*
 * Keeps one scene-wide map from normalized tag names to the GameObjects registered under them.
 * Tags are normalized by turning spaces into underscores and upper-casing, so 'enemy spawn' and
 * 'ENEMY_SPAWN' share an entry. Adds and removes mark the map dirty, and the next Update copies it
 * into the scene's HashTagLevelData. The dictionary is created in Awake, so registration and
 * lookups need Awake to have run on the first instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HashTagManager : MonoBehaviour
{
    private static HashTagManager _instance;

    private bool isDirty;
    private Dictionary<string, List<GameObject>> hashTags;

    public List<string> persistentTags = new List<string>();

    [System.Serializable]
    public class TaggedObjects
    {
        public string tag;
        public GameObject[] objects;
    }

    [System.Serializable]
    public class TagConversion
    {
        public string hashTag;
        public string readableTag;
    }

    public List<TagConversion> persistentTagConversions = new List<TagConversion>();

    private static string TagToHashTag(string tag)
    {
        return tag.Replace(' ', '_').ToUpper();
    }


    private string ConvertHashTagToReadable(string hashTag)
    {
        hashTag = TagToHashTag(hashTag);

        // Conversions are compared with the normalized tag, so a stored hashTag only matches when
        // written in upper case with underscores.
        var matches = persistentTagConversions.Select(x => x).Where(x => x.hashTag.Equals(hashTag)).ToArray();
        if (matches.Length > 0)
        {
            return matches[0].readableTag;
        }
        else
        {
            // Without a conversion the tag is title-cased: 'ENEMY_SPAWN' becomes 'Enemy Spawn',
            // each underscore turning into a space and capitalizing the next letter. A final
            // underscore is kept since the loop stops one short of the end.
            char[] s = hashTag.ToLower().ToCharArray();
            s[0] = char.ToUpper(s[0]);

            for (int i = 0; i < s.Length - 1; i++)
            {
                if (s[i] == '_')
                {
                    s[i] = ' ';
                    s[i + 1] = char.ToUpper(s[i + 1]);
                }
            }

            return new string(s);
        }
    }

    public void AddPersistentTags(string[] tags)
    {
        for (int i = 0; i < tags.Length; i++)
        {
            // Tags are stored as given, not normalized; duplicates are skipped and the list is
            // re-sorted after each call.
            if (!persistentTags.Contains(tags[i])) persistentTags.Add(tags[i]);
        }
        persistentTags = persistentTags.OrderBy(x => x).ToList();
    }

    public void AddGameObjectWithTag(GameObject go, string tag)
    {
        var hashTag = TagToHashTag(tag);
        // Any tag normalizing to UNTAGGED, such as 'Untagged', is never stored.
        if (hashTag == "UNTAGGED") return;
        if (!hashTags.ContainsKey(hashTag))
        {
            hashTags.Add(hashTag, new List<GameObject>());
        }
        if (!hashTags[hashTag].Contains(go))
        {
            hashTags[hashTag].Add(go);
        }
        isDirty = true;
    }

    public void RemoveGameObjectWithTag(GameObject go, string tag)
    {
        var hashTag = TagToHashTag(tag);
        // Any tag normalizing to UNTAGGED is never removed either.
        if (hashTag == "UNTAGGED") return;
        if (!hashTags.ContainsKey(hashTag) || !hashTags[hashTag].Contains(go))
        {
            return;
        }
        hashTags[hashTag].Remove(go);
        // Empty lists are dropped, so GetGameObjectsWithTag then returns null for that tag.
        if (hashTags[hashTag].Count == 0)
        {
            hashTags.Remove(hashTag);
        }
        isDirty = true;
    }


    public GameObject GetGameObjectWithTag(string tag)
    {
        List<GameObject> list;
        if (!hashTags.TryGetValue(TagToHashTag(tag), out list)) return null;
        return list.Count > 0 ? list[0] : null;
    }

    public GameObject[] GetGameObjectsWithTag(string tag)
    {
        var hashTag = TagToHashTag(tag);
        if (!hashTags.ContainsKey(hashTag))
        {
            return null;
        }
        return hashTags[hashTag].ToArray();
    }

    protected void Update()
    {
        if (isDirty)
        {
            InternalUpdate();
        }
    }

    private void InternalUpdate()
    {
        var arr = new List<TaggedObjects>();
        foreach (var kp in hashTags)
        {
            var taggedObj = new TaggedObjects()
            {
                tag = kp.Key,
                objects = kp.Value.ToArray()
            };
            arr.Add(taggedObj);
        }

        // With no HashTagLevelData in the scene the snapshot is discarded, but the dirty flag is
        // still cleared.
        var levelData = FindObjectOfType<HashTagLevelData>();

        if (levelData != null)
        {
            levelData.taggedObjects = arr.ToArray();
        }

        isDirty = false;
    }

    public static HashTagManager instance { get { return _instance; } }

    protected void Awake()
    {
        InternalAwake();
    }

    private void InternalAwake()
    {
        if (_instance == null)
        {
            _instance = this;
            hashTags = new Dictionary<string, List<GameObject>>();
        }
        else
        {
            // A later instance only logs this; its own dictionary is never created.
            Debug.LogError("HashTag singleton's instance has already been assigned");
        }
    }
}
