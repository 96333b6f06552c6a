/*
 * Destroys its object once its offset from the character crosses any enabled bound. Each bound
 * pairs a flag with a threshold on this object's position minus the character's.
 */
using UnityEngine;

namespace DevilDash
{
    class DistanceSelfDestroyer : MonoBehaviour
    {
        public bool LeftThan;
        public float LeftValue;

        public bool RightThan;
        public float RightValue;

        public bool AboveThan;
        public float AboveValue;

        public bool BelowThan;
        public float BelowValue;

        public bool should_destroy()
        {
            GameObject character = StageManager.Current.Character;
            if(character == null)
            {
                // With no character, nothing is destroyed.
                return false;
            }

            // The conversion to Vector2 drops the z difference.
            Vector2 distance = transform.position - character.transform.position;
            
            // With LeftValue -55, an object 60 units left of the character has x = -60, which is
            // less than -55, so it is destroyed.
            if(LeftThan && (distance.x < LeftValue)) return true;
            if(RightThan && (distance.x > RightValue)) return true;
            if(AboveThan && (distance.y > AboveValue)) return true;
            if(BelowThan && (distance.y < BelowValue)) return true;
            
            return false;
        }

        public void Update()
        {
            if(should_destroy())
            {
                Destroy(gameObject);
            }
        }
    }
}
