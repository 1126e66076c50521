/*
 * Starts and stops the fire, rain and snow particle systems, each found by its game object name.
 * The start methods need that object to exist, the stop methods skip it when absent, and Stop runs
 * all three stops.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// 汎用エフェクト制御クラス
  /// </summary>
  public class Effect
  {
    /// <summary>
    /// すべてのエフェクト再生を停止
    /// </summary>
    public static void Stop()
    {
      FireStop();
      SnowStop();
      RainStop();
    }

    /// <summary>
    /// 火が出るエフェクトを再生
    /// </summary>
    public static void FireStart()
    {
      GameObject g = GameObject.Find( "EffectFire" );
      ParticleSystem particle = g.GetComponent<ParticleSystem>();
      // Starting an effect that is already playing does nothing.
      if( particle.isPlaying ) return;
      particle.Play();
    }

    /// <summary>
    /// 火が出るエフェクトを停止
    /// </summary>
    public static void FireStop()
    {
      GameObject g = GameObject.Find( "EffectFire" );
      if( g != null ){
        ParticleSystem particle = g.GetComponent<ParticleSystem>();
        particle.Stop();
        particle.Clear();
      }
    }

    /// <summary>
    /// 雨が降るエフェクトを再生
    /// </summary>
    /// <param name="emission">降る雨の数</param>
    /// <param name="speed">降る雨の速度</param>
    public static void RainStart( float emission, float speed )
    {
      GameObject g = GameObject.Find( "EffectRain" );
      ParticleSystem particle = g.GetComponent<ParticleSystem>();
      // Because of this early return, new emission and speed values are ignored while rain is
      // already playing; stop the rain first to change them.
      if( particle.isPlaying ) return;
      var em = particle.emission;
      // rateOverTime is the number of particles emitted per second, and startSpeed is each
      // particle's initial speed.
      em.rateOverTime = emission;
      var main = particle.main;
      main.startSpeed = speed;
      particle.Play();
    }

    /// <summary>
    /// 雨が降るエフェクトを停止
    /// </summary>
    public static void RainStop()
    {
      GameObject g = GameObject.Find( "EffectRain" );
      if( g != null ){
        ParticleSystem particle = g.GetComponent<ParticleSystem>();
        // Clear after Stop removes the particles already in the air, so the effect vanishes at
        // once instead of finishing its fall.
        particle.Stop();
        particle.Clear();
      }
    }

    /// <summary>
    /// 雪が降るエフェクトを再生
    /// </summary>
    public static void SnowStart()
    {
      GameObject g = GameObject.Find( "EffectSnow" );
      ParticleSystem particle = g.GetComponent<ParticleSystem>();
      if( particle.isPlaying ) return;
      particle.Play();
    }

    /// <summary>
    /// 雪が降るエフェクトを停止
    /// </summary>
    public static void SnowStop()
    {
      GameObject g = GameObject.Find( "EffectSnow" );
      if( g != null ){
        ParticleSystem particle = g.GetComponent<ParticleSystem>();
        particle.Stop();
        particle.Clear();
      }
    }
  }
}
