// Starts the game at its first scene and reads the player's commands; see the README.
Host.Run(System.Console.In);
