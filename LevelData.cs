/*
 * A serializable level description: a mission type plus two integer positions, named after the two
 * mission types.
 */
using System;

[Serializable]
public class LevelData
{
    public enum MissionType
    {
        StandAndDeliver,
        PointAtoB
    }

    public MissionType missionType;
    public int SADLevelPosition;
    public int PABLevelPosition;
}
