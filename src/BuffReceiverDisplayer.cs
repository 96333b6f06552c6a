/*
 * Mirrors the character's BuffReceiver as child BuffDisplayer objects keyed by buff name. Start
 * subscribes to the add, remove and replace events and then creates displayers for the buffs
 * already present. A replace reuses the displayer with the same name, or creates one if there is
 * none.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DevilDash
{
	class BuffReceiverDisplayer : MonoBehaviour 
	{
		private BuffReceiver buffReceiver;
		
		public BuffDisplayer DisplayerPrototype;
		
		/// <summary>
		/// Holds one displayer per buff name; adding a second buff with the same name overwrites
		/// the entry, while the earlier object remains.
		/// </summary>
		private Dictionary<string, BuffDisplayer> BuffList = new Dictionary<string, BuffDisplayer>();
		
		private void FetchCurrentBuffs()
		{
			foreach(BaseBuff buff in buffReceiver.buffList)
			{
				// Goes through the replace path so that names already tracked are updated instead
				// of duplicated.
				OnBuffReplacing(null, buff, buffReceiver.gameObject);
			}
		}
		
		public void OnBuffAdding(BaseBuff buff, GameObject target)
		{
			// Instantiate child to this
			GameObject newDisplayer = Instantiate(DisplayerPrototype.gameObject) as GameObject;
			// The clone keeps its world position, and its scale is then reset to the prototype's
			// so the parent's scale does not change its size.
			newDisplayer.transform.SetParent(transform, true);
			newDisplayer.transform.localScale = DisplayerPrototype.transform.localScale;
			newDisplayer.name = buff.Name;
			
			BuffDisplayer displayer = newDisplayer.GetComponent<BuffDisplayer> ();
			if(displayer != null)
			{
				// A clone without a BuffDisplayer is still created but is not tracked.
				BuffList[buff.Name] = displayer;
				displayer.SetBuff(buff);
			}
		}
		
		public void OnBuffRemoving (BaseBuff buff, GameObject target)
		{
			BuffDisplayer displayer;
			if(BuffList.TryGetValue(buff.Name, out displayer))
			{
				Destroy(displayer.gameObject);
			}
		}
		
		public void OnBuffReplacing (BaseBuff oldBuff, BaseBuff newBuff, GameObject target)
		{
			BuffDisplayer displayer;

			if(BuffList.TryGetValue(newBuff.Name, out displayer))
			{
				displayer.SetBuff(newBuff);
			}else 
			{
				OnBuffAdding(newBuff, target);
			}
		}
		
		public void Start()
		{
			// Expects a character to exist at Start; without a BuffReceiver, no buffs are shown.
			buffReceiver = StageManager.Current.Character.GetComponent<BuffReceiver>();
			if(buffReceiver != null)
			{
				buffReceiver.OnBuffAdding += OnBuffAdding;
				buffReceiver.OnBuffRemoving += OnBuffRemoving;
				buffReceiver.OnBuffReplacing += OnBuffReplacing;
				
				FetchCurrentBuffs();
			}
		}
	}
}
