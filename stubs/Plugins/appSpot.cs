// Stand-in for the App Spot ad component (appSpot): the end screen switches it on and off; it shows
// no ads.
using UnityEngine;

public class appSpot : MonoBehaviour { }
