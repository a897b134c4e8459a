using UnityEngine;

//Proportional Integral Derivative Class for steering in straight line
public class PID : MonoBehaviour {
	
	
	// PID variables
	public float Kp = 1.0f;			// Proportional term constant
	public float Ki;				// Integral term constant
	public float Kd = 0.1f;		// Derivative term constant
	
	// PID run-time values
	private float P;
	private float I;
	private float D;
	
	private float prevError;		// Used to calculate derivative D


	public float GetOutput(float currentError, float deltaTime){
		// Calculate the proportional term
		P = currentError;
		
		// Calculate the integral term
		I += P * deltaTime;
		
		// Calculate the derivative term
		D = (P - prevError) / deltaTime;
		prevError = currentError;
		
		// Return the PID result
		return (P*Kp) + (I*Ki) + (D*Kd);
	}
}
