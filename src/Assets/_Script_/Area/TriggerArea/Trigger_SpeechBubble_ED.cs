/*
 * Edit-mode label: outside play it writes the linked trigger's unit type, bubble type and talk
 * type into the TextMesh, separated by slashes. During play it disables itself, and it updates
 * only on enable.
 */
using UnityEngine;


[ExecuteInEditMode]
public class Trigger_SpeechBubble_ED : MonoBehaviour {

	public TextMesh sc_TextMesh;
	public Trigger_SpeechBubble sc_Trigger_SpeechBubble;

	void OnEnable()
	{
		if(Application.isPlaying)
		{
			enabled = false;
			return;
		}

		if(sc_Trigger_SpeechBubble == null)
		{		
			return;
		}

		if(sc_TextMesh == null)
		{
			return;
		}

		string _Text = 	sc_Trigger_SpeechBubble.Type.ToString() + " / " +
						sc_Trigger_SpeechBubble.SpeechBubble_Type.ToString() + " / " +
						sc_Trigger_SpeechBubble.Talk_Type.ToString();
		
		sc_TextMesh.text = _Text;
	}
}
