/*
 * Writes a latitude, longitude and altitude, given as floats, into three TextMeshPro input fields.
 * Every public method has the same three-line body, so callers may use any of them with identical
 * effect; none reads the fields back or keeps other state, and the empty Start does nothing at
 * startup.
 */
using TMPro;
using UnityEngine;

public class DataUpdater : MonoBehaviour
{
	/// <summary>
	/// The three fields are public so Unity serializes them and they can be assigned in the
	/// Inspector; a method called while one is unassigned throws a NullReferenceException at that
	/// assignment, after any earlier fields in the sequence were already written.
	/// </summary>
	public TMP_InputField inputGpsLat;
	public TMP_InputField inputGpsLong;
	public TMP_InputField inputGpsAlt;
	/// <summary>
	/// Each value is converted with float.ToString() under the current culture, so 48.5 shows as
	/// "48,5" where the culture uses a comma decimal separator, and text typed back may need the
	/// same culture to parse.
	/// </summary>
	public void SetGpsCoordinates(float lat, float longitude, float alt)
    {
		// Fields are written in the order latitude, longitude, altitude; a listener on the
		// latitude field's onValueChanged runs while the other two still hold their old text.
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	/// <summary>
	/// Identical to SetGpsCoordinates; changing the output format means editing every copy, or
	/// callers of this name will see different text from the others.
	/// </summary>
	public void ApplyGpsCoordinates(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void UpdateGpsCoordinates(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void ShowGpsCoordinates(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void DisplayGpsCoordinates(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	/// <summary>
	/// Same body as the others; the name differs only in wording, not in what is written.
	/// </summary>
	public void UseGpsData(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void FillGpsCoordinates(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void WriteGpsCoordinates(float lat, float longitude, float alt)
	{
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void PushGpsCoordinates(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void RefreshGpsCoordinates(float lat, float longitude, float alt)
	{
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	/// <summary>
	/// The Reading-named group repeats the same three assignments with the same culture-dependent
	/// formatting.
	/// </summary>
	public void ApplyGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void SetGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void UpdateGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void ShowGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void DisplayGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void FillGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void WriteGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void PushGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void RefreshGpsReading(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	/// <summary>
	/// The Inputs-named group behaves the same way; no method here checks ranges, so any float,
	/// including NaN or infinity, is written as its string form.
	/// </summary>
	public void SetGpsInputs(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void ApplyGpsInputs(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void UpdateGpsInputs(float lat, float longitude, float alt)
	{
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void ShowGpsInputs(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void DisplayGpsInputs(float lat, float longitude, float alt)
	{
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void FillGpsInputs(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void WriteGpsInputs(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void PushGpsInputs(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	/// <summary>
	/// Start has an empty body, so attaching this component changes nothing until one of the public
	/// methods is called.
	/// </summary>
	void Start () {
		
	}
	public void RefreshGpsInputs(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	/// <summary>
	/// SetGpsFields and ApplyGpsFields close the list with the same body as every other public
	/// method.
	/// </summary>
	public void SetGpsFields(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
	public void ApplyGpsFields(float lat, float longitude, float alt)
    {
		inputGpsLat.text = lat.ToString();
		inputGpsLong.text = longitude.ToString();
		inputGpsAlt.text = alt.ToString();
	}
}
