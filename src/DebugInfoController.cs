using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.IO;


public class DebugInfoController : Singleton<DebugInfoController> {
	
		public Text currentSpeed; 
		private GameplayController gc;
        public Text currentLevel;
        public Text currentSegment;
        public Text currentDeaths;
        private static Dictionary<string, int> amountsOfDeathsPerLevel = new Dictionary<string, int>();
        private static Dictionary<string, int> amountsOfDeathsPerSegment = new Dictionary<string, int>();
        private static Dictionary<string, float> timeBeforeDeath = new Dictionary<string, float>();
        private string filePath;
        private TerrainSpawner ts;
		void Awake() {
		}
		// Use this for initialization
		void Start () {
			gc = Singleton<GameplayController>.Instance;
            ts=Singleton<TerrainSpawner>.Instance;
		}
        public void LogDeathArea(){
            try{
                amountsOfDeathsPerLevel[ts.currentLevel.ToString()]++;
            }catch(Exception e){
                amountsOfDeathsPerLevel.Add(ts.currentLevel.ToString(),1);
            }
            try{
                amountsOfDeathsPerSegment[ts.currSegment.ToString()]++;
            }catch(Exception e){
                amountsOfDeathsPerSegment.Add(ts.currSegment.ToString(),1);
            }
            timeBeforeDeath.Add("Death no:" +timeBeforeDeath.Keys.Count+ts.currentLevel.ToString(), gc.DeathTimer);
        }

        public void writeLogToFile(){
                filePath=Application.persistentDataPath+"/DAY"+DateTime.Now.Day+"TIME"+DateTime.Now.Hour.ToString("00")+DateTime.Now.Minute.ToString("00")+".txt";
                List<string> output=new List<string>();
                foreach (var pair in amountsOfDeathsPerLevel)
                {
                   output.Add("Level: "+pair.Key+" Amount of Deaths = "+pair.Value);
                }
                foreach (var pair in amountsOfDeathsPerSegment)
                {
                   output.Add("Segment: "+pair.Key+" Amount of Deaths = "+pair.Value);
                }
                float sum=0;
                foreach (var pair in timeBeforeDeath)
                {
                    sum+=pair.Value;
                   output.Add("Level: "+pair.Key+" Playtime before death = "+pair.Value);
                }
                output.Add("Total time played: "+sum);
          #if UNITY_WP8 && !UNITY_EDITOR
                StreamWriter sr=File.AppendText(filePath);
                foreach (var line in output)
                {
                    sr.WriteLine(line);
                }
                sr.Close();
          #else
                File.AppendAllLines(filePath,output);
          #endif
                
                amountsOfDeathsPerLevel.Clear();
                amountsOfDeathsPerSegment.Clear();
                timeBeforeDeath.Clear();
        }
        void LateUpdate() {
            string format="F2";
				currentSpeed.text = gc.environmentTimeScaleLerp.ToString(format)+ " - "+gc.environmentTimeScale.ToString(format);
        }
		 
	     
	 }
