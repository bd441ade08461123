/*
 * Puts the player in a weighted random test group once and saves it in PlayerPrefs so later runs
 * reuse it. Awake then reports the group and version string to the tracking plugin.
 */
using UnityEngine;

public class ABTesting : MonoBehaviour {

	public int ngroups;
	public int[] repartitions;
	private int group_ = -1;

	public string version;
	
	public int group {
		get { 
			if(group_ == -1)
			{
				group_ = PlayerPrefs.GetInt("abtesting_group", -1);
				if(group_ == -1)
				{
					int s = 0;
					foreach(int i in repartitions)
					{
						s += i;
					}
					// Example: repartitions {30,70} gives s=100. A draw of r=45 fails 45<30, drops
					// to 15, then passes 15<70 and picks group 1.
					int r = Random.Range(0,s);
					
					for(int i = 0 ; i < ngroups ; i++)
					{
						if(r < repartitions[i])
						{
							group_ = i;
							break;
						}
						r -= repartitions[i];
					}
					PlayerPrefs.SetInt("abtesting_group",group_);
					PlayerPrefs.Save();
				}
			}
            
			return group_; 
		}
	}
	
	
	
	void Awake(){
		
			PluginScript.Instance.track("ABTesting/group"+group+"/version"+version);
		
	}
	
}
