/*
 * Mirrors a panel for left-handed play: Awake reads the hand setting, and Start, when left-handed,
 * flips the local matrix horizontally and then shifts it 960 units along x.
 */
using UnityEngine;

public class GUILeftMode : PlayObjectPanel {
  private bool bLeftHand = false;

  public GUILeftMode() {
  }

  protected override void Awake() {
    base.Awake();
    bLeftHand = !StageManager.shared.bRightHand;
  }

  void Start() {
    if ( bLeftHand == true ) {
      Matrix2D mat = Matrix2D.Identity;
      mat.SetScale( -1, 1 );
      localMatrix = localMatrix * mat;
      mat = Matrix2D.Identity;
      mat.SetTranslate( 960f, 0f );
      localMatrix = localMatrix * mat;
    }
  }

  public override void FixedPlay() {
    base.FixedPlay();
  }
}
