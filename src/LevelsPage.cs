/*
 * Arranges added level elements in a grid of rowLength columns centred on x, filling rows from the
 * top down.
 */
using UnityEngine;
using System.Collections.Generic;

class LevelsPage : BaseBehaviour {
  public	float horizDistance;
  public float verticDistance;
  public	int	rowLength;
  public int columnLength;
  public float startY;

  List<Transform> _elements;
  List<Transform> elements {
    get {
      if (_elements == null) {
        _elements = new List<Transform>();
      }

      return _elements;
    }
  }

  public bool AddLevelElement(Transform element) {
    element.parent = cachedTransform;
    // Position uses the count before adding. With rowLength 3 and horizDistance 100, elements 0 to
    // 2 get x -100, 0 and 100, and element 3 starts the next row one verticDistance lower.
    element.localPosition = new Vector3(
      elements.Count % rowLength * horizDistance - (rowLength - 1) * horizDistance / 2, 
      -(elements.Count / rowLength) * verticDistance - startY, 0);
    elements.Add(element);
    return true;
  }
}
