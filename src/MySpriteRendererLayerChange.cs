/*
 * On Start, moves every SpriteRenderer among the object's descendants into the sorting layer named
 * in laynerName and adds addLayerNumber to its sortingOrder. An order of 3 with addLayerNumber 2
 * becomes 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class MySpriteRendererLayerChange : MonoBehaviour {
  public string laynerName = "MAP_INFO";
  public int addLayerNumber;
  private List<SpriteRenderer> spriteRendererList;
  
  void Start () {
    this.spriteRendererList = new List<SpriteRenderer>();
    setLayer( transform );
  }

  private void setLayer( Transform _t )
  {
    for( int i=0;i<_t.childCount;i++ ) {
      Transform t = _t.GetChild(i);
      setLayer(t);
      SpriteRenderer spriteRenderer = (SpriteRenderer)t.GetComponent("SpriteRenderer");
      if( spriteRenderer != null ) {
        this.spriteRendererList.Add(spriteRenderer);
        spriteRenderer.sortingLayerName = laynerName;
        // Adds to the existing order rather than replacing it, so sprites keep their order
        // relative to each other within the new layer.
        spriteRenderer.sortingOrder += addLayerNumber;
      }
    }
  }
}
