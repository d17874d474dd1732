/*
 * Holds the serialized music and sound volumes, both defaulting to 0.7; the properties store the
 * value and then raise the matching change event.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class Options
{
    [DataMember]
    public float _musicVolume = 0.7f;
    [DataMember]
    public float _soundVolume = 0.7f;

    public float musicVolume
    {
        get { return _musicVolume; }
        set
        {
            // Writing the public fields directly skips these events, so listeners are only told
            // through the properties.
            _musicVolume = value;
            CommonEvents.MusicVolumeChanged(value);
        }
    }
    public float soundVolume
    {
        get { return _soundVolume; }
        set
        {
            _soundVolume = value;
            CommonEvents.SoundVolumeChanged(value);
        }
    }
}
