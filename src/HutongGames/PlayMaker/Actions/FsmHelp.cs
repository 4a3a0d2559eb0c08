/*
 * Extension helpers that fetch a component of type T through PlayMaker variables and return null
 * instead of throwing when the variable resolves to no object.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	public static class FsmHelp 
	{
		/// <summary>
		/// EXAMPLE UNSAFE:
		/// var boundingbox = go.Value.GetComponent<BoundingBox2DCollider>();
		/// 
        /// EXAMPLE SAFE:
		/// var boundingbox = go.Value.GetOwnerComponent<BoundingBox2DCollider>(this);
		/// if(boundingbox == null){
		/// 	return;
		/// }
		/// </summary>
		public static T GetOwnerComponent<T>(this FsmOwnerDefault ownerVar, FsmStateAction owner) where T : class
		{
			GameObject go = owner.Fsm.GetOwnerDefaultTarget(ownerVar);

			if(go != null){
				return go.GetComponent<T>();
			}
			return null;
		}
		
		/// <summary>
		/// Same lookup with the arguments swapped, so it can be called on the action itself as
		/// this.GetOwnerComponent&lt;T&gt;(ownerVar).
		/// </summary>
		public static T GetOwnerComponent<T>(this FsmStateAction owner, FsmOwnerDefault ownerVar) where T : class
		{
			return GetOwnerComponent<T>(ownerVar, owner);
		}
		
		public static T GetComponent<T>(this FsmGameObject goVar) where T : class
		{
			GameObject go = goVar.Value;
			
			// A null Value gives a null result rather than a null reference error.
			if(go != null){
				return go.GetComponent<T>();
			}

			return null;
		}
		
	}
}
