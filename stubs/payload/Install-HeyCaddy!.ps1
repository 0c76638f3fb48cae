# Stand-in for the real installer scripts, which are not part of this project: build with
# -p:Payload=<folder> to embed those. This one shows where it runs and what came with it.
Write-Output "Installing from $PWD"
Get-ChildItem -Name
