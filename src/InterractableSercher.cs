/*
 * Forwards trigger enter and exit events to subscribers, but only for colliders whose object has a
 * component implementing IInterractable. Init adds the two given handlers to those events.
 */
using UnityEngine;
using System;

	public class InterractableSercher : MonoBehaviour {

		public event Action<IInterractable> OnObjectEnter;
		public event Action<IInterractable> OnObjectExit;

		public void Init(System.Action<IInterractable> OnEnter, System.Action<IInterractable> OnExit)
		{
			// Handlers are added, not replaced, so calling Init twice makes each handler run twice
			// per event.
			OnObjectEnter += OnEnter;
			OnObjectExit += OnExit;
		}

		void OnTriggerEnter(Collider trigger)
		{			
			// Asking GetComponent for an interface type finds any component that implements it;
			// colliders without one raise nothing.
			IInterractable interractable = trigger.GetComponent<IInterractable>();
			if(interractable!=null){
				if(OnObjectEnter!=null) OnObjectEnter(interractable);
			}
		}
		void OnTriggerExit(Collider trigger)
		{			
			IInterractable interractable = trigger.GetComponent<IInterractable>();
			if(interractable!=null){
				if(OnObjectExit!=null) OnObjectExit(interractable);
			}
		}

	}
