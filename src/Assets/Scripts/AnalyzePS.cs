/*
 * Log sends each message to the Unity console and appends it to a log file, opening and closing
 * the file per call.
 */
using System.IO;
using UnityEngine;


namespace Assets.Scripts
{
    class AnalyzePS : MonoBehaviour
    {
        private static void Log(string msg)
        {
            Debug.Log(msg);
            StreamWriter sw = 
                File.AppendText("d:/AnalyzePS.log");
            sw.WriteLine(msg);
            sw.Close();	
        }

        void Start()
        {
            return;
        }
    }
}
