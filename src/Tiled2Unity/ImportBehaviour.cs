/*
 * Marker component that carries a source XML path and an exporter version. While it stays in a
 * running scene, Update logs an error every frame naming the path and the object.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Tiled2Unity
{
    public class ImportBehaviour : MonoBehaviour
    {
        public string Tiled2UnityXmlPath = String.Empty;

        // This is the exporter's version.
        public string ExporterTiled2UnityVersion = "tiled2unity.version.not.set";

        void Update()
        {
            Debug.LogError(String.Format("ImportBehaviour based on '{0}' left in scene after importing. Check if import was successful and remove this object from scene {1}", Tiled2UnityXmlPath, gameObject.name));
        }
    }
}
