/*
 * Builds one row of a system listing as a multi-line text block, for either a planet or a star.
 * Each Init overload clears the other data field, so only one of planet and star is set
 * afterwards. Lines are collected in a list and joined with newlines, using translated captions
 * and class names looked up from UIManager arrays by enum value. Even rows get the tinted
 * background. Clicks are ignored in flight mode; otherwise the row bounces and is passed to
 * mnuInfo2.me.OnSystemItemClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemItem : MonoBehaviour {

	public UILabel lblData;
	public UISprite sprIcon;
	public UISprite sprBackground;

	public PlanetData planet;
	public StarData star;

	public void Init(PlanetData planet, int index )
	{
		this.planet = planet;
		star = null;

		// The font is re-read on every Init, so a reused row takes whatever font UIManager
		// currently has selected.
		lblData.bitmapFont = UIManager.selectedFont;

		List<string> dataText = new List<string>();
		// The first line holds the name, temperature class and mass class. Each class name is
		// indexed by its enum's integer value, so those arrays must cover every enum value in use.
		dataText.Add( string.Format( "{0}, {1} {2}", planet.name, UIManager.tempClasses[(int)planet.tempCls], UIManager.planetClasses[(int)planet.massCls] ) );

		// The four rocky classes listed here print mass and radius as stored, in Earth units.
		// Every other class divides by the Jupiter multipliers, so a mass equal to twice
		// SpaceMath.JupiterMassMult prints as 2.00.
		switch ( planet.massCls )
		{
			case PlanetMassClass.Mercurian:
			case PlanetMassClass.Subterran:
			case PlanetMassClass.Terran:
			case PlanetMassClass.Superterran:
				dataText.Add( string.Format( "{0}: {1:0.00} {2}", UIManager.Translate( "lblMass" ), planet.mass, UIManager.Translate( "lblEarthUnits" ) ) );
				dataText.Add( string.Format( "{0}: {1:0.00} {2}", UIManager.Translate( "lblRadius" ), planet.radius, UIManager.Translate( "lblEarthUnits" ) ) );
				break;
			default:
				dataText.Add( string.Format( "{0}: {1:0.00} {2}", UIManager.Translate( "lblMass" ), (planet.mass / SpaceMath.JupiterMassMult), UIManager.Translate( "lblJupiterUnits" ) ) );
				dataText.Add( string.Format( "{0}: {1:0.00} {2}", UIManager.Translate( "lblRadius" ), (planet.radius / SpaceMath.JupiterRadiusMult), UIManager.Translate( "lblJupiterUnits" ) ) );
				break;
		}

		// A zero temperature counts as unknown and prints "?". Any other value goes through the
		// SpaceMath conversions and is shown with no decimals.
		if ( planet.tempSurf == 0)
			dataText.Add( string.Format( "{0}: ?", UIManager.Translate( "lblEstTemp" ) ) );
		else
			dataText.Add( string.Format( "{0}: {1:0}c / {2:0}f", UIManager.Translate( "lblEstTemp" ), SpaceMath.KelvinToCelcius( planet.tempSurf ), SpaceMath.KelvinToFarenheit( planet.tempSurf ) ) );
		dataText.Add( string.Format( "{0}: {1}", UIManager.Translate( "lblComposition" ), UIManager.compClasses[(int)planet.compCls] ) );
		dataText.Add( string.Format( "{0}: {1}", UIManager.Translate( "lblAtmosphere" ), UIManager.atmosClasses[(int)planet.atmosCls] ) );

		// Period and gravity follow the same rule as temperature: zero prints "?" and any other
		// value prints with two decimals.
		if ( planet.period == 0)
			dataText.Add( string.Format( "{0}: ?", UIManager.Translate( "lblOrbit" ) ) );
		else
			dataText.Add( string.Format( "{0}: {1:0.00} {2}", UIManager.Translate( "lblOrbit" ), planet.period, UIManager.Translate( "lblDays" ) ) );
		// Semi-major axis has no unknown case, so a zero value prints as 0.00AU.
		dataText.Add( string.Format( "{0}: {1:0.00}AU", UIManager.Translate( "lblSemiMajorAxis" ), planet.semiMajorAxis ) );

		if ( planet.gravity == 0)
			dataText.Add( string.Format( "{0}: ?", UIManager.Translate( "lblGravity" ) ) );
		else
			dataText.Add( string.Format( "{0}: {1:0.00}G", UIManager.Translate( "lblGravity" ), planet.gravity ) );

		lblData.text = string.Join( "\n", dataText.ToArray() );
		sprIcon.spriteName = "Half" + planet.iconName;
		// Uranus and Saturn icons are widened to 122, against 60 for every other icon.
		sprIcon.width = (planet.iconName == "Uranus" || planet.iconName == "Saturn") ? 122 : 60;

		if ( index % 2 == 0)
		{
			sprBackground.color = UIManager.me.rowColourEven;
			sprBackground.gameObject.SetActive( true );
		}
		else
		{
			sprBackground.gameObject.SetActive( false );
		}
		this.gameObject.SetActive( true );
	}

	public void Init(StarData star, int index )
	{
		this.star = star;
		planet = null;

		lblData.bitmapFont = UIManager.selectedFont;

		List<string> dataText = new List<string>();
		dataText.Add( string.Format( "{0}: {1}", UIManager.Translate( "lblSpectrum" ), star.spectrum ) );
		dataText.Add( string.Format( "{0}: {1:0.00} {2}", UIManager.Translate( "lblMass" ), star.mass, UIManager.Translate( "lblSolarUnits" ) ) );
		dataText.Add( string.Format( "{0}: {1:0.00} {2}", UIManager.Translate( "lblRadius" ), star.radius, UIManager.Translate( "lblSolarUnits" ) ) );
		// dist is multiplied by SpaceMath.ParsecsToLY before being printed with an LY suffix.
		dataText.Add( string.Format( "{0}: {1:0.00}LY", UIManager.Translate( "lblDistance" ), ( star.dist * SpaceMath.ParsecsToLY ) ) );
		dataText.Add( string.Format( "{0}: {1:0.00}AU - {2:0.00}AU", UIManager.Translate( "lblHabZone" ), star.habZoneMin, star.habZoneMax ) );
		// dec and ra are printed in their default string form, with no numeric format applied.
		dataText.Add( string.Format( "{0}: {1}", UIManager.Translate( "lblDeclination" ), star.dec ) );
		dataText.Add( string.Format( "{0}: {1}", UIManager.Translate( "lblRightAscension" ), star.ra ) );

		// A zero age counts as unknown, matching the planet fields.
		if ( star.age == 0)
			dataText.Add( string.Format( "{0}: ?", UIManager.Translate( "lblAge" ) ) );
		else
			dataText.Add( string.Format( "{0}: {1:0.00}Gy", UIManager.Translate( "lblAge" ), star.age ) );

		lblData.text = string.Join( "\n", dataText.ToArray() );
		sprIcon.spriteName = "Half" + star.iconName;
		sprIcon.width = 60;

		if ( index % 2 == 0)
		{
			sprBackground.color = UIManager.me.rowColourEven;
			sprBackground.gameObject.SetActive( true );
		}
		else
		{
			sprBackground.gameObject.SetActive( false );
		}
		this.gameObject.SetActive( true );
	}

	private void OnClick()
	{
		// While flightMode is on, rows ignore clicks entirely: no bounce, no sound and no
		// callback.
		if ( UIManager.me.flightMode )
			return;

		var bounceTween = TweenScale.Begin( this.gameObject, 0.2f, new Vector3( 0.9f, 0.9f, 0.9f ));
		bounceTween.method = UITweener.Method.EaseInOut;
		// The true flag makes the restore callback remove itself after it fires once.
		EventDelegate.Add( bounceTween.onFinished, OnScaleFinished, true );

		mnuInfo2.me.OnSystemItemClick( this );
		UIManager.PlayButtonClick();

	}

	private void OnScaleFinished()
	{
		TweenScale.Begin( this.gameObject, 0.2f, new Vector3( 1, 1, 1 )).method = UITweener.Method.EaseInOut;
	}
}
