/*
 * Holds dyno readings as (RPM, horsepower) pairs, and derives a matching (RPM, torque) array
 * whenever readings are assigned. The peak and average properties scan either array by its y
 * value, so the torque results follow the last readings set.
 */
using UnityEngine;

public class DynometerResults{
   private Vector2[] _readings;
   private Vector2[] _readingsTQ;

   public DynometerResults(){}

   //nums are in [RPM, HP]
   public Vector2[] readings{
      get{
         return _readings;
      }set{
         _readings = value;
         _readingsTQ = new Vector2[_readings.Length];
         for(int i=0; i<_readings.Length; i++){
            // Torque = HP * 5252 / RPM, e.g. 300 HP at 5252 RPM gives 300 torque.
            _readingsTQ[i] = new Vector2(_readings[i].x, _readings[i].y * 5252 / _readings[i].x);
         }
      }
   }
   public Vector2[] readingsTQ{
      get{
         return _readingsTQ;
      }set{
         // Assigning torque directly leaves readings unchanged.
         _readingsTQ = value;
      }
   }
   public Vector2 MaxHP{
      get{
         return GetMax(this.readings);
      }
   }
   public Vector2 MaxTQ{
      get{
         return GetMax(this.readingsTQ);
      }
   }
   private Vector2 GetMax(Vector2[] input){
      // Starting from (0,0) makes empty or all-nonpositive input return (0,0); ties keep the
      // earliest entry.
      Vector2 bestValue = new Vector2(0, 0);
      foreach (Vector2 value in input){
         if (value.y > bestValue.y){
            bestValue = new Vector2(value.x, value.y);
         }
      }
      return bestValue;
   }
   private float GetAverage(Vector2[] input){
      float total = 0;
      foreach(Vector2 vect in input){
         total += vect.y;
      }
      // An empty array gives 0/0, which is NaN.
      return total / input.Length;
   }
   public float AverageHP{
      get{
         return GetAverage(readings);
      }
   }
   public float AverageTQ{
      get{
         return GetAverage(readingsTQ);
      }
   }
}
