// Starts the game: scene 0, then frames from the keys typed on standard input.
Cenas.Executar(System.Console.In, System.Console.Out);
