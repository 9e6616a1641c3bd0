// Plays the phone on the console: launches the app and runs the device's commands from standard input.
new DeviceStandIn.Phone(output: System.Console.Out).Run(System.Console.In);
