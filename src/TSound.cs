// Values index SoundManager.clips.
public enum TSound
{
    None,
    OpeningBgm,
    Battle,
    Winner,
    Button_01,
    Hit_02
}
