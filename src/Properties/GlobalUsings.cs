// Xamarin generates Resource in the app's namespace; the app's code in Frontend.*, Modules.*, TorriDor.* ... names it without a using.
global using Resource = com.syvetor.partner.lorsatra.Resource;
