/*
 * Declares a component whose Start, Update and Regroup bodies are empty.
 */
using UnityEngine;


    public class GoodsGroup : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }

        public void Regroup()
        {

        }
    }
