/*
 * A button that swaps two objects 0.3 seconds after a tap. In the PRANK_START state it also arms
 * the PrankController immediately.
 */
using System.Collections;
using UnityEngine;

namespace BriveRo
{
	public class PrankButtonState : PrankButton
	{
		public enum STATE { PRANK_OPEN, PRANK_START, PRANK_STOP };
		
		public GameObject disableGameObject;
		public GameObject enableGameObject;
		
		public STATE state;
		
		private Vector3	_initLocalScale;
		
		private void Awake()
		{
			this._initLocalScale = this.transform.localScale;
		}
		
		private void Start()
		{
			this.transform.localScale = this._initLocalScale;
		}

		public void TouchOnDown()
		{
			base.TouchOnDown();
		}
		
		public void TouchOnDrag()
		{
			base.TouchOnDrag();
			
			if (this != PrankButton.current)
				return;
		}
		
		public void TouchOnUp()
		{
			base.TouchOnUp();
			
			if (this == PrankButton.current)
			{
				Action();
			}
		}

		private void Action()
		{
			// Stopping earlier coroutines means a second tap within 0.3 s restarts the delay and
			// leaves only one pending swap.
			this.StopAllCoroutines();
			this.StartCoroutine(WaitMe(0.3f));
			
			// Run is called at once, not after the 0.3 s wait.
			if (STATE.PRANK_START == state)
				PrankController.instance.Run();
			
			this.gameObject.SendMessage("ButtonActionStart", SendMessageOptions.DontRequireReceiver);
		}
		
		private IEnumerator WaitMe(float secondsToWait)
		{
			yield return new WaitForSeconds(secondsToWait);
			
			// After the wait the scale is restored and the objects are swapped. Either object may
			// be left unset.
			transform.localScale = _initLocalScale;
			
			if (null != enableGameObject)
				enableGameObject.SetActive(true);
			
			if (null != disableGameObject)
				disableGameObject.SetActive(false);
		}

		private void Update()
		{
			base.Update();
		}
	}
}
