using UnityEngine;

public class Singleton <Instance>: MonoBehaviour where Instance : Singleton<Instance>{
		public static Instance instance;
		public bool isPersistant; // do not destroy when load new level

		public virtual void Awake(){
				// Only a persistent copy keeps the first instance; a non-persistent one overwrites
				// it, so the last Awake wins.
				if (isPersistant) {		
						// check instance
						if (!instance) {
								instance = this as Instance; // this and lean use for classes or somethings extend from it
						} else {
								DestroyObject(gameObject);
						}

						// yes, persistent, so dont destroy
						DontDestroyOnLoad (gameObject);
				} else {
						// not persistant, just assign
						instance = this as Instance;
				}

				
		}
		 
}
