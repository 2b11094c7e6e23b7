/*
 * Per-platform resource URLs and a version for one image target, identified by id.
 */
using UnityEngine;

public class ImageTargetBean
{
   public int id;
   public string androidResourceUrl;
   public string iosResourceUrl;
   public string version;
}
