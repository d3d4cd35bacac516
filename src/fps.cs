/*
 * Shows a frame-rate label refreshed about twice a second, or Pause whenever timeScale is not 1.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class fps : MonoBehaviour {
		string label = string.Empty;
		int frameRate = 0;
		
		public IEnumerator Start(){
			GUI.depth = 2;
			while(true){
			if(Time.timeScale==1){
				
				yield return new WaitForSeconds (0.1f);
			// Samples a single frame, so a 0.02-second frame gives 50.
			frameRate = (int)(1/Time.deltaTime);
			this.label = "FPS :" + Mathf.Round(frameRate);
			}
			else{
				this.label = "Pause";
			}	
			yield return new WaitForSeconds (0.5f);
			}
		}
		public void OnGUI(){
			
			
			
			GUI.Label(new Rect(5,40,100,25),label);
		}

}
