# TempPatrol: build, test and start (see README.md)
BIN := src/bin/Debug/net48
SHIM := stubs/device/libptyshim.so
PORT ?= /tmp/ttyTP0
export TEMPPATROL_HID ?= 127.0.0.1:5020
XVFB := $(if $(DISPLAY),,xvfb-run -a)

.PHONY: build test run
$(SHIM): stubs/device/ptyshim.c
	gcc -shared -fPIC -o $@ $< -ldl

build: $(SHIM)
	dotnet build src/TempPatrol.csproj

test: $(SHIM)
	LD_PRELOAD=$(CURDIR)/$(SHIM) xvfb-run -a dotnet test tests/TempPatrol.Tests

# the device stand-in (PZ1000, 8 channels) on $(PORT), 127.0.0.1:502 and the HID link, then the program
run: build
	[ -f $(BIN)/sysconfig.ini ] || printf 'Zh\n1\n1\n0\n$(PORT)\n127.0.0.1\n0\n./DataFiles\n\n' > $(BIN)/sysconfig.ini
	python3 stubs/device/device.py --model $(or $(MODEL),PZ1000) --chn $(or $(CHN),8) --serial $(PORT) \
	  --tcp 127.0.0.1:502 --hid $(TEMPPATROL_HID) $(DEVICE_ARGS) & echo $$! > /tmp/temppatrol-device.pid; sleep 1; \
	cd $(BIN) && LD_PRELOAD=$(CURDIR)/$(SHIM) $(XVFB) mono TempPatrol.exe; \
	kill $$(cat /tmp/temppatrol-device.pid)
