/*
 * Shows the objects in text when a collider named Cube1 enters this trigger, and those in text1
 * for one named Cube2, matching GameObject names exactly.
 */
using UnityEngine;

namespace ZENNOTIA
{
    public class SNOnTrageer1 : MonoBehaviour
    {
        public GameObject[] text;
        public GameObject[] text1;
        public void OnTriggerEnter(Collider other)
        {
         
            if (other.name == "Cube1")
            {
       
                
               
                for (int i = 0; i < text.Length; i++)
                {
                 
                    text[i].gameObject.SetActive(true);
                }
              
            }
            if (other.name == "Cube2")
            {
      
            
              

                for (int i = 0; i < text1.Length; i++)
                {
                    text1[i].gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Any exiting collider, whatever its name, hides both groups, even if a matching collider
        /// is still inside.
        /// </summary>
        public void OnTriggerExit(Collider other)
        {
          

            for (int i = 0; i < text.Length; i++)
            {
                text[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < text1.Length; i++)
            {
                text1[i].gameObject.SetActive(false);
            }
        }
     
    }
}
