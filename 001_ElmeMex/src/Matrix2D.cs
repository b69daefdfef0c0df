using UnityEngine;

/// <summary>
/// 2D affine matrix for row vectors: (x, y, 1) * M, so x' = x*_11 + y*_21 + _31 and
/// y' = x*_12 + y*_22 + _32. In A * B, A applies first. Angles are in degrees.
/// </summary>
public struct Matrix2D
{
	public float _11, _12;
	public float _21, _22;
	public float _31, _32;

	public static readonly Matrix2D Identity = new Matrix2D(1.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f);
	// Mirrors x about the local origin.
	public static readonly Matrix2D XFlip = new Matrix2D(-1.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f);

	public Matrix2D(float m11, float m12, float m21, float m22, float m31, float m32)
	{
		_11 = m11;	_12 = m12;
		_21 = m21;	_22 = m22;
		_31 = m31;	_32 = m32;
	}

	public void Set(float m11, float m12, float m21, float m22, float m31, float m32)
	{
		_11 = m11;	_12 = m12;
		_21 = m21;	_22 = m22;
		_31 = m31;	_32 = m32;
	}

	public void SetIdentity()
	{
		this = Identity;
	}

	/// <summary>
	/// Replaces the 2x2 part with a rotation; the translation stays.
	/// </summary>
	public void SetRotate(float fDegree)
	{
		float fRad = fDegree * Mathf.Deg2Rad;
		float fCos = Mathf.Cos(fRad);
		float fSin = Mathf.Sin(fRad);
		_11 = fCos;		_12 = fSin;
		_21 = -fSin;	_22 = fCos;
	}

	public void SetScale(float fx, float fy)
	{
		_11 = fx;
		_22 = fy;
	}

	public void SetTranslate(float fx, float fy)
	{
		_31 = fx;
		_32 = fy;
	}

	public Vector2 MultiplyVector2(Vector2 v)
	{
		return new Vector2(v.x * _11 + v.y * _21 + _31, v.x * _12 + v.y * _22 + _32);
	}

	public float Determinant()
	{
		return _11 * _22 - _12 * _21;
	}

	/// <summary>
	/// A singular matrix gives the identity.
	/// </summary>
	public Matrix2D inverse()
	{
		float fDet = Determinant();
		if(fDet == 0.0f)
			return Identity;

		float fInv = 1.0f / fDet;
		Matrix2D m;
		m._11 = _22 * fInv;
		m._12 = -_12 * fInv;
		m._21 = -_21 * fInv;
		m._22 = _11 * fInv;
		m._31 = -(_31 * m._11 + _32 * m._21);
		m._32 = -(_31 * m._12 + _32 * m._22);
		return m;
	}

	public static Matrix2D operator *(Matrix2D a, Matrix2D b)
	{
		Matrix2D m;
		m._11 = a._11 * b._11 + a._12 * b._21;
		m._12 = a._11 * b._12 + a._12 * b._22;
		m._21 = a._21 * b._11 + a._22 * b._21;
		m._22 = a._21 * b._12 + a._22 * b._22;
		m._31 = a._31 * b._11 + a._32 * b._21 + b._31;
		m._32 = a._31 * b._12 + a._32 * b._22 + b._32;
		return m;
	}
}
