/*
 * Holds a single colour string, set through the constructor or setColor and read back by getColor;
 * the parameterless constructor leaves it null.
 */
using UnityEngine;

public class Car {

	private string carColor;



	public Car () {

	}

	// create a constructor which takes the color for our car as the parameter
	public Car(string color) {
		carColor = color;
	}

	public void setColor(string color) {
		carColor = color;
	}

	public string getColor() {
		return carColor;
	}
}
