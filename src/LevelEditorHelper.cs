/*
 * Component that only holds an isNew flag, a group and a level number.
 */
using UnityEngine;


public class LevelEditorHelper : MonoBehaviour
{

    public bool isNew;
    public int GroupID;
    public int LevelNumber;

}
