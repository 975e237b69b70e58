/*
 * Drives the city-hall screens: a mission popup leads to the city-hall panel, which opens a
 * measure detail whose buy button checks the purchase rules, spends credits and writes the
 * purchase to PlayerPrefs. Each test boots a returning player through Game, clicks objects by name
 * and reads texts, CanvasGroup alphas and stored prefs back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AlcaldiaTests
{
	[Fact]
	public void AlcaldiaFromAPopupOpensADetailWhereAMeasureIsBought()
	{
		// game1A "1" marks a won game of mission 1, which the purchase below needs; credits start
		// at 100 and bonus at 0.
		Game.BootReturning("game1A", "1", "totalCoins", "100", "totalBonus", "0");
		Game.Run("click b_mision-1", "click b_alcaldia-1");
		// Opening the city hall hides the mission popup (alpha 0) instead of stacking on it.
		Assert.Equal(0, Game.Alpha("ImagePopup01"));
		Assert.Equal(1, Game.Alpha("ImagePopupAlcaldia"));
		Assert.Equal("100", Game.Text("t_alcaldia-creditos"));

		Game.Run("click b_alcaldia-mision-1");
		Assert.Equal(1, Game.Alpha("ImagePopupDetalleMedida"));
		Assert.Equal("Autobuses eléctricos", Game.Text("t_item-detalle-1-subtitulo-transporte"));
		Assert.Equal("40", Game.Text("t_item-detalle-1-coste"));
		// The expected text uses the same P2 format, so the check holds whatever culture the test
		// runs in.
		Assert.Equal((0.0362f).ToString("P2"), Game.Text("t_item-detalle-1-emisiones-numero"));
		Assert.Equal("element1A", Game.Get<Image>("i_item-detalle-1-item").overrideSprite.name);

		// The first measure costs 40, so 100 - 40 leaves 60 credits; its reduction of 4 becomes
		// Percent, shown zero-padded as "04%".
		Game.Run("click b_comprar-1");
		Assert.Equal("60", Game.Pref("totalCoins"));
		Assert.Equal("9.24", Game.Pref("totalBonus"));
		Assert.Equal("1", Game.Pref("element1A"));
		Assert.Equal("4", Game.Pref("Percent"));
		Assert.Equal("Comprado", Game.Text("t_item-detalle-1-coste"));
		Assert.Equal("04%", Game.Text("t_percent"));
		Assert.Equal("car1_eco", Game.Get<Image>("car1").sprite.name);

		Game.Run("click b_detalle-siguiente");
		// Next slides to x 0 and lights the back button; back returns the slides to 834.
		Assert.Equal(0, Game.Obj("Slides").transform.localPosition.x);
		Assert.Equal(1, Game.Get<Image>("b_detalle-anterior").color.a);
		Game.Run("click b_detalle-anterior");
		Assert.Equal(834, Game.Obj("Slides").transform.localPosition.x);

		Game.Run("click b_detalle-volver");
		Assert.Equal(0, Game.Alpha("ImagePopupDetalleMedida"));
		// Leaving the detail refreshes the credits text to the new 60.
		Assert.Equal("60", Game.Text("t_alcaldia-creditos"));
		Game.Run("click b_easymoney");
		Assert.Equal("500", Game.Pref("totalCoins"));
	}

	[Fact]
	public void PurchaseRulesAskForAWonGameTheMeasuresInOrderAndEnoughCredits()
	{
		Game.BootReturning("totalCoins", "30", "Percent", "10");
		// Mission 2 has no won game, so even with 30 credits the first buy stops at the warning.
		Game.Run("click b_mision-2", "click b_alcaldia-2", "click b_alcaldia-mision-2", "click b_comprar-1");
		Assert.Equal("¡Debes superar al menos un juego de la misión Energias Limpias!", Game.Text("t_detalle-aviso"));

		PlayerPrefs.SetString("game2B", "1");
		Game.Run("click b_comprar-2");
		Assert.Equal("¡Debes comprar la medida anterior antes de poder adquirir esta!", Game.Text("t_detalle-aviso"));
		// Owning only the first measure is not enough for the third, which needs the second.
		PlayerPrefs.SetString("element2A", "1");
		Game.Run("click b_comprar-3");
		Assert.Equal("¡Debes comprar la medida anterior antes de poder adquirir esta!", Game.Text("t_detalle-aviso"));
		PlayerPrefs.SetString("element2A", "0");
		Game.Run("click b_comprar-1");
		// 30 credits are too few for the first measure, and the failed buy leaves element2A at 0.
		Assert.Equal("¡No tienes suficiente dinero para adquirir esta medida!", Game.Text("t_detalle-aviso"));
		Assert.Equal("0", Game.Pref("element2A"));

		PlayerPrefs.SetString("totalCoins", "100");
		Game.Run("click b_comprar-1");
		PlayerPrefs.SetString("totalCoins", "10");
		Game.Run("click b_comprar-2");
		Assert.Equal("¡No tienes suficiente dinero para adquirir esta medida!", Game.Text("t_detalle-aviso"));
		PlayerPrefs.SetString("totalCoins", "60");
		Game.Run("click b_comprar-2");
		// The second measure costs 20 (60 - 40), and Percent goes from 10 to 18 over the two buys.
		Assert.Equal("40", Game.Pref("totalCoins"));
		Assert.Equal((12.66f + 20.93f).ToString(), Game.Pref("totalBonus"));
		Assert.Equal("18", Game.Pref("Percent"));
		Assert.False(Game.Get<Text>("t_detalle-aviso").enabled);

		// Buying again does nothing.
		Game.Run("click b_comprar-2");
		Assert.Equal("40", Game.Pref("totalCoins"));
		Assert.Equal("18", Game.Pref("Percent"));
	}

	[Fact]
	public void BonoDetailOpensWithItsReductionsAndPrices()
	{
		Game.BootReturning();
		Game.Run("click b_mision-8", "click b_alcaldia-8", "click b_alcaldia-mision-8");
		Assert.Equal(1, Game.Alpha("ImagePopupDetalleMedida"));
		Assert.Equal("Impuesto al carbono", Game.Text("t_item-detalle-1-subtitulo-bono"));
		Assert.Equal((0.25f).ToString("P2"), Game.Text("t_item-detalle-3-emisiones-numero"));
		Assert.Equal("793", Game.Text("t_item-detalle-2-coste"));
	}
}
