using System;
using System.Collections.Generic;
using UnityEngine;
using QualatraLevelManager;

/// <summary>
/// Places the stored pieces for the current group and level under a new parent object.
/// </summary>
public class LevelEditor : MonoBehaviour
{

    public bool debugInfo = false;
    GameObject CreatedLevel;

    public List<ClsLevelEditor> LevelData = new List<ClsLevelEditor>();
    // Use this for initialization
    void Start()
    {
        //these needed to get the actual group and level number
        int LevelNO = LevelManager.GetCurrentLevelInCurrentGroup();
        int GroupID = LevelManager.GetCurrentGroup();

        if (debugInfo)
        {
            Debug.Log("Actual Group: " + GroupID + " - Actual Level: " + LevelNO);
        }

        //Find the correct group and level
        ClsLevelEditor formLevel = LevelData.Find(m => m.LevelNo == LevelNO && m.GroupID == GroupID);
        //If exists load it
        if (formLevel != null)
        {
            LoadData(formLevel);
        }
    }

    private void LoadData(ClsLevelEditor ClsLevel)
    {

        GameObject anEmptyObject = new GameObject();
        anEmptyObject.name = "Level :" + ClsLevel.GroupID.ToString() + "-" + ClsLevel.LevelNo.ToString();

        foreach (SubLevelEditor Details in ClsLevel.Details)
        {
            string ResourcePath = string.Empty;
			string PreFabPath = string.Empty;

            if (Details.PreFabPath != null)
            {
                PreFabPath = Details.PreFabPath;
            }

            // Throws if the path has no "Resources"; "Assets/Resources/A/b.prefab" becomes "A/b".
            ResourcePath = PreFabPath.Substring(PreFabPath.IndexOf("Resources"));
            ResourcePath = ResourcePath.Replace("Resources/", string.Empty);
            ResourcePath = ResourcePath.Replace(".prefab", string.Empty);
            print(ResourcePath);

            GameObject sprite = Resources.Load(ResourcePath, typeof(GameObject)) as GameObject;
            // Each pass overwrites CreatedLevel with the last piece placed; its parent holds the whole level.
            CreatedLevel = Instantiate(sprite, Details.position, Details.Rotation);
            CreatedLevel.transform.parent = anEmptyObject.transform;

            //transform our created prefab
            CreatedLevel.transform.localScale = Details.Scale;



        }
    }

    //delete it by level completed - next level
    public void QualatraChangeLevel()
    {
        //Delete old created level
        if (CreatedLevel != null)
        {
            Destroy(CreatedLevel.transform.parent.gameObject);
        }
        // Start runs again to place the level now marked as current.
        Start();
    }

}

/// <summary>
/// Serialized so levels can be stored in the inspector; -1 matches no real level.
/// </summary>
[Serializable]
public class ClsLevelEditor
{

    public int GroupID = -1;
    public int LevelNo = -1;

    public List<SubLevelEditor> Details = new List<SubLevelEditor>();


}
[Serializable]
public class SubLevelEditor
{

    public string PreFabName = string.Empty;
	
	public string PreFabPath = string.Empty;
    
    public Vector3 position;

    public Vector3 Scale;

    public Quaternion Rotation;



}
