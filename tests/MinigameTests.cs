/*
 * Loads minigame scenes directly with "load" and drives them with hit, axis, frames and release
 * commands: the Brickanoid blocks, score, lives, paddle clamp and powerups, and the copter game's
 * game-over flag. Score, lives, the paddle state and the game-over flag are static and read
 * straight from their classes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MinigameTests
{
	static void LoadBrickanoid()
	{
		// Prefs are cleared so nothing from earlier tests remains, and GameIndex 8 is set before
		// the load so the scene shows the Bono instructions.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("GameIndex", "8");
		Game.Run("load Bono_Brickanoid_8");
	}

	[Fact]
	public void BrickanoidBreaksBlocksScoresAndServesALostBallFromThePaddle()
	{
		LoadBrickanoid();
		Assert.StartsWith("Instrucciones de Bono", Game.Text("t_minijuego-8-instrucciones"));
		Assert.Equal(new[] { "Puntos: 0", "Vidas: 3" }, GUI.labels);

		// Block-5 gives 8 points, drops a powerup and starts one explosion of 99 particles.
		Game.Run("hit Ball Block-5");
		Assert.Null(Game.Obj("Block-5"));
		Assert.Equal(new[] { "Puntos: 8", "Vidas: 3" }, GUI.labels);
		Assert.NotNull(Game.Obj("Powerup(Clone)"));
		GameObject blast = Object.FindObjectsOfType<explosion>().Single().gameObject;
		Assert.True(blast.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(99, Object.FindObjectsOfType<explosionParticle>().Length);
		// After 80 frames the particles and the explosion are gone, and the star background's
		// texture offset has gone below zero in y.
		Game.Run("frames 80");
		Assert.Empty(Object.FindObjectsOfType<explosionParticle>());
		Assert.True(Game.Get<Renderer>("Stars").material.mainTextureOffset.y < 0);
		Assert.True(blast == null);

		// A lost ball costs a life, then rides the paddle 0.81 above it with no velocity until
		// release gives it a y velocity of 15.
		Game.Run("hit Ball BallLost");
		Assert.Equal(new[] { "Puntos: 8", "Vidas: 2" }, GUI.labels);
		Transform ball = Game.Obj("Ball").transform, paddle = Game.Obj("Paddle").transform;
		Game.Run("axis Horizontal 1", "frames 10", "axis Horizontal 0");
		Assert.Equal(paddle.position.x, ball.position.x);
		Assert.Equal(paddle.position.y + 0.81f, ball.position.y, 4);
		Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
		Game.Run("release");
		Assert.Equal(15f, ball.GetComponent<Rigidbody>().velocity.y);
		Assert.False(playerController.ballHitPaddle);
	}

	[Fact]
	public void GreyBlocksTakeThreeHitsAndThePaddleStaysInsideItsClamp()
	{
		LoadBrickanoid();
		// A grey block survives two hits and goes on the third, leaving the score at 3.
		Game.Run("hit Ball Block-2", "hit Ball Block-2");
		Assert.NotNull(Game.Obj("Block-2"));
		Game.Run("hit Ball Block-2");
		Assert.Null(Game.Obj("Block-2"));
		Assert.Equal(3, ScoreScript.Score);

		Transform paddle = Game.Obj("Paddle").transform;
		Game.Run("axis Horizontal 1", "frames 120");
		// Moving right for 120 frames stops the paddle at 16.
		Assert.Equal(16f, paddle.position.x);
		// Touching a wall makes the paddle's distance from the centre its new limit on both sides.
		Game.Run("axis Horizontal -1", "frames 20");
		float x = paddle.position.x;
		Game.Run("hit Paddle WallRight", "frames 200", "axis Horizontal 0");
		// After 200 frames moving left the paddle stops at -x, the mirror of where the wall was
		// touched.
		Assert.Equal(-x, paddle.position.x, 3);
	}

	/// <summary>
	/// Spawns a powerup of the given type at the origin, renames it so "hit" can find it, lets the
	/// paddle catch it and checks the catch destroyed it.
	/// </summary>
	static void Catch(powerupController.PowerType type)
	{
		GameObject prefab = Object.FindObjectOfType<blockScript>().powerup;
		GameObject powerup = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Game.Run("frames 1");
		powerup.GetComponent<powerupController>().powerType = type;
		powerup.name = "Caught";
		Game.Run("hit Paddle Caught");
		Assert.Null(Game.Obj("Caught"));
	}

	[Fact]
	public void EachPowerupHasItsEffect()
	{
		LoadBrickanoid();
		// The laser powerup makes release fire two bullets at 20 upwards, and a bullet that
		// reaches the top wall is destroyed.
		Catch(powerupController.PowerType.laser);
		Assert.Equal(playerController.Powerups.laser, playerController.powerup);
		Game.Run("release");
		GameObject[] bullets = Object.FindObjectsOfType<Rigidbody>().Where(b => b.name == "Bullet(Clone)").Select(b => b.gameObject).ToArray();
		Assert.Equal(2, bullets.Length);
		Assert.Equal(20f, bullets[0].GetComponent<Rigidbody>().velocity.y);
		bullets[0].name = "Shot";
		Game.Run("hit WallTop Shot");
		Assert.Null(Game.Obj("Shot"));

		// life adds one to the 3 lives; slow brings the ball speed to 12; catcher makes the paddle
		// sticky so a ball hit sets ballHitPaddle.
		Catch(powerupController.PowerType.life);
		Assert.Equal(4, ScoreScript.Lives);

		Catch(powerupController.PowerType.slow);
		Assert.Equal(12f, Game.Obj("Ball").GetComponent<Rigidbody>().velocity.magnitude, 3);

		Catch(powerupController.PowerType.catcher);
		Assert.Equal(playerController.Powerups.sticky, playerController.powerup);
		Game.Run("hit Ball Paddle");
		Assert.True(playerController.ballHitPaddle);
	}

	[Fact]
	public void OnlyTheCopterEndsTheCopterGameAndAReloadClearsIt()
	{
		Game.Run("load Transporte_Copter_1");
		// A stray 2D collider that is not the copter hitting an obstacle must not end the game.
		new GameObject("rock", typeof(Collider2D));
		Game.Run("hit rock Obstacle");
		Assert.False(GameScene.gameOver);
		Game.Run("hit copter Obstacle", "hit copter Obstacle");
		Assert.True(GameScene.gameOver);
		// gameOver is static, and loading another copter scene resets it to false.
		Game.Run("load AgriculturaGanaderia_Copter_6");
		Assert.False(GameScene.gameOver);
	}
}
