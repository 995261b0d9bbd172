/*
 * Serializable save record holding a checkpoint position as three separate floats, the current
 * level and one boolean flag per shrine or ability.
 */
using System;

[Serializable]
class PlayerData {

    public bool hasSaved;
    public float currentCPX;
    public float currentCPY;
    public float currentCPZ;
    public int currentLevel;
    public bool hasShrine1;
    public bool hasShrine2;
    public bool hasShrine3;
    public bool hasGlide;
    public bool hasSprint;
    public bool hasMag;
    public bool hasClone;
    public bool hasSlam;
    public bool hasWhisper;
}
