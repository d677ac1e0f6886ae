/*
 * Plays the default microphone back through a looping AudioSource and logs its loudness in
 * decibels every frame.
 */
using System.Collections;
using UnityEngine;

public class SoundTest : MonoBehaviour
{
    public AudioSource AudioInput;
    public MicrophoneListener ml;
    // Use this for initialization
    IEnumerator Start()
    {
        AudioInput.clip = Microphone.Start(null, true, 999, 44100);   // 999 - max length of the recording, can be less
        AudioInput.loop = true;
        // Waits, a frame at a time, until the microphone has written its first sample, so playback
        // starts with data.
        while (!(Microphone.GetPosition(string.Empty) > 0))
            yield return null;
        AudioInput.Play();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(GetAveragedVolume());
    }

    /// <summary> Gets the averaged volume. </summary>
    float GetAveragedVolume()
    {
        int QSamples = 1024;
        float RefValue = 0.1f;
        float[] data = new float[QSamples]; ;
        AudioInput.GetOutputData(data, 0);
        float sumOfSquares = 0;
        for (int i = 0; i < QSamples; i++)
        {
            sumOfSquares += data[i] * data[i];
        }
        float rmsValue = Mathf.Sqrt(sumOfSquares / QSamples);
        // Decibels relative to 0.1: an RMS of 0.1 gives 0 dB and 0.01 gives -20 dB; silence gives
        // negative infinity, which the clamp below turns into -160.
        float dbValue = 20 * Mathf.Log10(rmsValue / RefValue);
        if (dbValue < -160) dbValue = -160;
        return dbValue;
    }
}
