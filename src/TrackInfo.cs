using UnityEngine;
using System;
/// <summary>
/// This is serializable so track entries can be edited in the inspector.
/// </summary>
[Serializable]
public class TrackInfo 
{
 public string trackName;    //give each track a name
    public GameObject track;  //each track has a track
    public int totalLoops; //how many times you want the track to loop
    public float currentLoop;    //the current loop you are on
    public Transform trackRefPoint;  
    public Transform[] TrackPowerRefPoint;
    public enum trackState // declare two states for each track.... 
    {
        IDLE,           // for non-moving state of track node
        ACTIVE         // for moving state of track node
    }
    /// <summary>
    /// This starts as IDLE, the enum's default value.
    /// </summary>
    public trackState state = new trackState();
}
